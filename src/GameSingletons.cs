/*
 * Each getter looks up a named scene object with GameObject.Find on every call, and two then fetch
 * a component; nothing is cached, so results reflect the currently loaded scene.
 */
using UnityEngine;

/*
 * This is the singleton class which helps us to avoid calling methods
 * like GameObject.Find()
 * */
public class GameSingletons {

    public const string ENEMY_CONTAINER_NAME = "EnemyContainer";

    public static GameObject GetStairsContainer() {
        return GameObject.Find("StairsContainer");
    }

    public static UserGUI GetGUIController() {
        return GameObject.Find("GUIController").GetComponent<UserGUI>();
    }

    public static PrefabController GetPrefabController() {
        return GameObject.Find("PrefabController").GetComponent<PrefabController>();
    }

    public static GameObject GetEnemyContainer() {
        return GameObject.Find(ENEMY_CONTAINER_NAME);
    }

    /// <summary>
    /// The only getter that goes through ApplicationController instead of the scene.
    /// </summary>
    public static SocialApiController GetSocialApi() {
        return ApplicationController.GetInstance().getSocialController();
    }
}
