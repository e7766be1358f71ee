using UnityEngine;

/// <summary>
/// An object placed in the world: where it is and where it faces.
/// </summary>
public interface IPhysObject {
    Vector3 Position { get; }
    Vector3 Direction { get; }
}
