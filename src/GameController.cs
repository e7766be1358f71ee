/*
 * Lazily created coordinator for one game session. It starts, pauses and resumes play by setting
 * Time.timeScale and a pause flag, switches the GUI state, plays music and loads levels by build
 * index. Gameplay code reports kills, bonuses, deaths and wins through its methods, which log
 * analytics and then notify every registered IGameEventListener; enemy creation is instead
 * broadcast through EnemyCreatedEvent. StartGame records the start time that LogGameSession later
 * subtracts when a death or win ends the session. The instance lives in a static field, so it and
 * its listeners persist across level loads until listeners are removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

class GameController {

    /// <summary>
    /// Starts with an empty delegate so FireEnemyCreated can invoke it with no subscribers and no
    /// null check.
    /// </summary>
    public event Action<GameObject> EnemyCreatedEvent
        = delegate { };

    // Game events listeners have to implement this interface
    public interface IGameEventListener {
        void OnActorKilled(GameObject obj);
        void OnBonusTaken(GameObject obj);
        void OnGameOver(DeathType death);
        void OnGameUserPaused();
        void OnGameWin();
    }

    private DateTime startTime;

    // Singleton only for non-MonoBehaviour instance
    private static GameController instance;
    /// <summary>
    /// A set, so adding the same listener twice registers it once and it receives each event once.
    /// </summary>
    private HashSet<IGameEventListener> listeners = new HashSet<IGameEventListener>();

    private bool pause = false;

    private GameController() {}

    public static GameController getInstance() {
        if (instance == null) {
            instance = new GameController();
        }
        return instance;
    }

    public void FireEnemyCreated(GameObject obj) {
        EnemyCreatedEvent(obj);
    }

    #region Pause/resume

    /// <summary>
    /// ResumeGame runs first so play starts with timeScale 1 even if the previous level ended
    /// paused; the restore-menu pause is applied last so it overrides that.
    /// </summary>
    public void StartGame() {
        ResumeGame();
        CustomInput.Reset();
        GameSingletons.GetGUIController().SwitchToState(UserGUI.State.Game);
        startTime = DateTime.Now;

        ApplicationController.GetInstance().GetMusicController().PlayInGameMusic();

        // Handle pause obtained from restore game menu action
        if (ApplicationController.instance.GamePauseAfterLoad) {
            PlayerPause();
            ApplicationController.instance.GamePauseAfterLoad = false;
        }
    }

    public void PauseGame() {
        Time.timeScale = 0;
        pause = true;
        if (Debug.isDebugBuild) {
            Debug.Log("Pausing game");
        }
    }

    public void BonusTaken(GameObject obj) {
        foreach (IGameEventListener listener in listeners) {
            listener.OnBonusTaken(obj);
        }
    }

    public bool IsPaused() {
        return pause;
    }

    public void ResumeGame() {
        if (Debug.isDebugBuild) {
            Debug.Log("Resuming game");
        }
        pause = false;
        Time.timeScale = 1.0f;
    }

    #endregion

    #region Switch levels

    public void GoHome() {
        GameSingletons.GetGUIController().ShowLoadingPlaceholder();
        Application.LoadLevel(0);
    }

    public void NextLevel() {
        // At level index 8 nothing happens; any other index loads the next build index.
        if (Application.loadedLevel != 8) {
            GameSingletons.GetGUIController().ShowLoadingPlaceholder();
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }

    #endregion

    #region Game events

    public void AddListener(IGameEventListener listener) {
        listeners.Add(listener);
    }

    public void RemoveListener(IGameEventListener listener) {
        listeners.Remove(listener);
    }
    

    // Game event firings

    public void OnActorKilled(GameObject obj, DeathType type) {
        // Analytics is logged before listeners run, and the level index comes from the currently
        // loaded scene.
        GoogleAnalytics.instance.LogEvent(
            "Death",
            string.Format("Death {0} On Level {1}", type.ToString(), Application.loadedLevel));

        foreach (IGameEventListener listener in listeners) {
            listener.OnActorKilled(obj);
        }
    }

    #endregion

    #region Custom pause

    // User pause (when user presses pause button)
    public void PlayerPause() {
        PauseGame();
        GameSingletons.GetGUIController().SwitchToState(UserGUI.State.UserPause);
        foreach (IGameEventListener listener in listeners) {
            listener.OnGameUserPaused();
        }

        GoogleAnalytics.instance.LogScreen("Player Pause");
    }

    public void PlayerResume() {
        ResumeGame();
        GameSingletons.GetGUIController().SwitchToState(UserGUI.State.Game);

        GoogleAnalytics.instance.LogScreen("Player Resume");
    }

    public void PauseOnDeath(DeathType death) {
        // Session time is logged before PauseGame and is measured from the startTime set in
        // StartGame.
        LogGameSession();

        GoogleAnalytics.instance.LogScreen("Player Died");

        PauseGame();
        GameSingletons.GetGUIController().SwitchToState(UserGUI.State.GameOverPause);
        foreach (IGameEventListener listener in listeners) {
            listener.OnGameOver(death);
        }
    }

    public void PauseOnWin() {
        LogGameSession();

        GoogleAnalytics.instance.LogScreen("Player Win");
        GoogleAnalytics.instance.LogEvent(
            "Win",
            string.Format("Win On Level {0}", Application.loadedLevel));

        // Level index 8 plays titles music; every other level plays victory music.
        if (Application.loadedLevel == 8) {
            ApplicationController.GetInstance().GetMusicController().PlayTitlesMusic();
        } else {
            ApplicationController.GetInstance().GetMusicController().PlayVictoryMusic();
        }

        PauseGame();
        GameSingletons.GetGUIController().SwitchToState(UserGUI.State.WinPause);
        foreach (IGameEventListener listener in listeners) {
            listener.OnGameWin();
        }
    }

    public void RestartCurrentLevel() {
        // An interstitial is requested only when ads are not removed, then the same level index is
        // reloaded.
        if (!ApplicationController.instance.IsAdRemoved) {
            AdController.Instance.ShowInterstitialIfNeed();
        }
        Application.LoadLevel(Application.loadedLevel);
    }

    private void LogGameSession() {
        GoogleAnalytics.instance.LogTimeEvent(
            string.Format("Game Session Level {0}", Application.loadedLevel),
            DateTime.Now - startTime);
    }

    #endregion

}
