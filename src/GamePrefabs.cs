using UnityEngine;

/// <summary>
/// Holds the prefab paths so that callers don't have to write them as strings.
/// </summary>
public class GamePrefabs {

    /// <summary>
    /// A project-relative asset path that includes the .prefab extension.
    /// </summary>
    public const string SMALL_TREASUE = "Assets/Prefabs/bonus_vodka.prefab";
}
