/*
 * Base game rules for a level. On Awake it instantiates the death, pause and optional win menus
 * and hands them to the GUI controller; subclasses extend Init and Destroy and reach the menus
 * through the protected getters. Killed objects are matched to one of four enemy types for
 * analytics, and game over is forwarded to the death menu as an OnDeath message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameRulesCommon : MonoBehaviour {

    /// <summary>
    /// Checked in this order; the first matching component on a killed object decides its type.
    /// </summary>
    private static List<Type> enemyBehaviourTypes = new List<Type> { typeof(ZombieBehaviour),
        typeof(SlimerEnemyBehaviour), typeof(FiendBehaviour), typeof(BearBehaviour)  };

    public GameObject pauseMenuPrefab;
    public GameObject gameOverMenuPrefab;
    public GameObject winMenuPrefab;

    private GameObject pauseMenuObj;
    private GameObject gameOverMenuObj;
    private GameObject winMenuObj;
    private GameObject pirateMenuObject;

    /// <summary>
    /// Analytics label per enemy type; a type without an entry is logged as Unknown.
    /// </summary>
    private IDictionary<Type, string> analyticsTypeNames;
         
    public GameRulesCommon() {
        analyticsTypeNames = new Dictionary<Type, string> {
            { typeof(ZombieBehaviour), "Zombie" }, { typeof(SlimerEnemyBehaviour), "Slimer"  }, 
            { typeof(FiendBehaviour), "Fiend" }, { typeof(BearBehaviour), "Bear" }        
        };
    }

    /// <summary>
    /// Awake and OnDestroy delegate to the virtual Init and Destroy, so subclasses can hook setup
    /// and teardown.
    /// </summary>
    private void Awake() {
        Init();
    }

    private void OnDestroy() {
        Destroy();
    }

    protected virtual void Init() {
        GameSingletons.GetGUIController().InsertDeathControlsContainer(gameOverMenuObj = (GameObject)Instantiate(gameOverMenuPrefab));
        GameSingletons.GetGUIController().InsertPauseControlsContainer(pauseMenuObj = (GameObject)Instantiate(pauseMenuPrefab));
        // Without a win prefab no win menu exists, and GetWinMenu returns null.
        if (winMenuPrefab != null) {
            GameSingletons.GetGUIController().InsertWinControlsContainer(winMenuObj = (GameObject)Instantiate(winMenuPrefab));
        }      
    }

    protected virtual void Destroy() {}

    protected GameObject GetPauseMenu() {
        return pauseMenuObj;
    }

    protected GameObject GetGameOverMenu() {
        return gameOverMenuObj;
    }

    protected GameObject GetWinMenu() {
        return winMenuObj;
    }

    public virtual void OnActorKilled(GameObject obj) {
        Type behaviourType = GetEnemyBehaviourTypeOfGameObject(obj);
        // Objects with none of the enemy components are not logged.
        if (behaviourType != null) {
            GoogleAnalytics.instance.LogEvent("Killed", string.Format("Killed {0} On Level {1}", GetAnalyticsNameFromType(behaviourType), Application.loadedLevel));
        }
    }

    protected string GetAnalyticsNameFromType(Type t) {
        return analyticsTypeNames.ContainsKey(t) ? analyticsTypeNames[t] : "Unknown";
    }

    protected Type GetEnemyBehaviourTypeOfGameObject(GameObject obj) {
        foreach (var behaviourType in enemyBehaviourTypes) {
            if (obj.GetComponent(behaviourType) != null) {
                return behaviourType;
            }
        }
        return null;
    }

    public virtual void OnGameOver(DeathType death) {
        // Sent with SendMessage, so the menu only needs a method named OnDeath that takes a
        // DeathType.
        gameOverMenuObj.SendMessage("OnDeath", death);
    }
}
