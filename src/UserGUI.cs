using UnityEngine;

/// <summary>
/// The level's GUI on the "GUIController" object: shows the panel of the current game state, holds
/// the rules' menus and feeds the HUD ammo and score.
/// </summary>
public class UserGUI : MonoBehaviour {

    public enum State {
        Game,
        UserPause,
        GameOverPause,
        WinPause
    }

    public GameObject hudPanel;
    public GameObject pauseContainer;
    public GameObject deathContainer;
    public GameObject winContainer;
    public GameObject loadingPlaceholder;
    public AmmoIndicator ammoIndicator;
    public UILabel scoreLabel;

    void Awake() {
        ammoIndicator.Init(GameConstants.MAX_AMMO);
    }

    /// <summary>
    /// The level starts once its GUI is up: game state, reset input, in-game music.
    /// </summary>
    void Start() {
        GameController.getInstance().StartGame();
    }

    public void SwitchToState(State state) {
        hudPanel.SetActive(state == State.Game);
        pauseContainer.SetActive(state == State.UserPause);
        deathContainer.SetActive(state == State.GameOverPause);
        winContainer.SetActive(state == State.WinPause);
    }

    public void InsertPauseControlsContainer(GameObject menu) {
        InsertIntoContainer(pauseContainer, menu);
    }

    public void InsertDeathControlsContainer(GameObject menu) {
        InsertIntoContainer(deathContainer, menu);
    }

    public void InsertWinControlsContainer(GameObject menu) {
        InsertIntoContainer(winContainer, menu);
    }

    public void ShowLoadingPlaceholder() {
        loadingPlaceholder.SetActive(true);
    }

    // Message receivers (GameMessages.GUI_UPDATE_AMMO, GameMessages.GUI_UPDATE_SCORE)

    public void UpdateCurrentAmmo(int ammo) {
        ammoIndicator.UpdateAmmo(ammo);
    }

    public void UpdateCurrentScore(int score) {
        scoreLabel.text = score.ToString();
    }

    /// <summary>
    /// The menu keeps the local position and scale it had in its prefab.
    /// </summary>
    private void InsertIntoContainer(GameObject container, GameObject menu) {
        Vector3 position = menu.transform.localPosition;
        Vector3 scale = menu.transform.localScale;
        menu.transform.parent = container.transform;
        menu.transform.localPosition = position;
        menu.transform.localScale = scale;
    }
}
