/*
 * Scripts the machine boss fight. Each switch property re-checks whether both switches are on, and
 * when they are, a coroutine runs a timed lightning scene that deals one hit to the boss and
 * resets the switches. The showStarted flag stops a second scene from starting while one runs.
 * Once a hit leaves the boss dead, every coroutine on this component is stopped and a longer final
 * scene takes over, ending in a fade to black, analytics, an achievement, a trophy and the win
 * pause.
 */
using UnityEngine;
using System.Collections;

public class BossFightRules : MonoBehaviour {

    /// <summary>
    /// Damage dealt to the boss by each completed harm scene.
    /// </summary>
    private const float LIGHTNING_BOSS_HARM = 1.0f;

    public BossBehaviour boss;
    public PlayerBehaviour ivan;
    public Flash flash;
    public LazyFollowXY camera;
    public ElectricityButton leftElectricityButton;
    public ElectricityButton rightElectricityButton;
    public ElectricityGenerator leftElectricityGenerator;
    public ElectricityGenerator rightElectricityGenerator;
    public LightningEmitter leftLightningEmitter;
    public LightningEmitter rightLightningEmitter;
    public LightningBolt boltForLeft;
    public LightningBolt boltForRight;
    public DangerLamp dangerLamp;
    public GameObject[] randomBoltTargets;
    
    private bool leftSwitchOn = false;
    private bool rightSwitchOn = false;
    /// <summary>
    /// Guards HarmIfElectricityReady so that switch changes during a scene cannot start an
    /// overlapping one.
    /// </summary>
    private bool showStarted = false;

    public bool LeftSwitchOn
    {
        get
        {
            return leftSwitchOn;
        }
        set
        {
            leftSwitchOn = value;
            // Both setters re-check readiness, so whichever switch turns on second starts the
            // scene.
            HarmIfElectricityReady();
        }
    }

    public bool RightSwitchOn
    {
        get
        {
            return rightSwitchOn;
        }
        set
        {
            rightSwitchOn = value;
            HarmIfElectricityReady();
        }
    }

    /// <summary>
    /// Starts the harm scene only when both switches are on and no scene is running; turning a
    /// switch off only stores the value.
    /// </summary>
    private void HarmIfElectricityReady() {
        if (!showStarted && LeftSwitchOn && RightSwitchOn) {
            showStarted = true;
            StartCoroutine(ShowHarmScene());
        }
    }

    /// <summary>
    /// Timeline: generators on and far camera at 0 s, bolts shown at 2 s, then at 4 s effects off,
    /// flash, boss hit and switches reset, and finally close camera with the flag cleared at 5 s.
    /// </summary>
    private IEnumerator ShowHarmScene() {
        EnableElectricityGenerators(true);
        CameraSwitchToFar();
        yield return new WaitForSeconds(2.0f);
        SetVisibleLightningBolts(true);
        yield return new WaitForSeconds(2.0f);
        EnableElectricityGenerators(false);
        SetVisibleLightningBolts(false);
        MakeFlash();
        HarmBoss();
        ResetElectricityButtons();
        yield return new WaitForSeconds(1.0f);
        CameraSwitchToClose();
        showStarted = false;
    }

    private IEnumerator ShowFinalScene() {
        ApplicationController.GetInstance().GetMusicController().FadeOutMusic(0.5f);
        yield return new WaitForSeconds(4.0f);
        EnableLightningsEmitters(false);
        CameraSwitchToFar();
        DestroyAllLightnings();
        yield return new WaitForSeconds(2.0f);
        dangerLamp.Switch(true);
        yield return new WaitForSeconds(2.2f);
        // Three brief random strikes 2.2 s apart, each with a stronger shake: 0.15, 0.30 and 0.45.
        for (int i = 0; i < 3; i++) {
            StartCoroutine(RandomLightningHit((i + 1) * 0.15f));
            yield return new WaitForSeconds(2.2f);
        }
        // After the random strikes, both bolts are aimed at the player for the final hit.
        boltForLeft.targetObject = ivan.gameObject;
        boltForRight.targetObject = ivan.gameObject;
        SetVisibleLightningBolts(true);
        camera.RequestShake(2.5f);
        camera.ShakeFactor = 0.5f;
        yield return new WaitForSeconds(2.5f);
        EnableLightningBolts(false);
        MakeFlashFadeToBlack();
        dangerLamp.Switch(false);
        ivan.gameObject.SetActive(false);
        yield return new WaitForSeconds(6.5f);
        OnGameEnded();
    }

    private void OnGameEnded() {
        GoogleAnalytics.instance.LogEvent("Killed", string.Format("Killed Boss On Level {0}", Application.loadedLevel));
        GameSingletons.GetSocialApi().SetAchievementProgress("<achievement-id-win-machine-boss>", 100.0);
        ApplicationController.GetInstance().AddGainedTrophy(GameSocialConstants.FINAL_LEVEL_TROPHY);
        GameController.getInstance().PauseOnWin();
    }

    private void EnableElectricityGenerators(bool enable) {
        leftElectricityGenerator.EnableLightningGenerator(enable);
        rightElectricityGenerator.EnableLightningGenerator(enable);
    }

    private void EnableLightningsEmitters(bool enable) {
        // Halts both emitters by stopping every coroutine running on them.
        leftLightningEmitter.StopAllCoroutines();
        rightLightningEmitter.StopAllCoroutines();
    }

    private IEnumerator RandomLightningHit(float shakeFactor) {
        // Each bolt picks its target independently, so both can hit the same object;
        // randomBoltTargets must not be empty for Random.Range to yield a valid index.
        boltForLeft.targetObject = randomBoltTargets[Random.Range(0, randomBoltTargets.Length)];
        boltForRight.targetObject = randomBoltTargets[Random.Range(0, randomBoltTargets.Length)];
        SetVisibleLightningBolts(true);
        // The bolts stay visible for only 0.05 s, a single flicker.
        yield return new WaitForSeconds(0.05f);
        SetVisibleLightningBolts(false);
        camera.RequestShake(0.5f);
        camera.ShakeFactor = shakeFactor;
    }

    private void SetVisibleLightningBolts(bool enable) {
        boltForLeft.SetVisible(enable);
        boltForRight.SetVisible(enable);
    }

    /// <summary>
    /// Unlike SetVisibleLightningBolts, this deactivates the bolt objects entirely.
    /// </summary>
    private void EnableLightningBolts(bool enable) {
        boltForLeft.gameObject.SetActive(enable);
        boltForRight.gameObject.SetActive(enable);
    }

    private void MakeFlash() {
        flash.MakeFlash();
    }

    private void MakeFlashFadeToBlack() {
        flash.MakeFlashFadeToBlack();
    }

    private void HarmBoss() {
        boss.DoHarm(new HarmDTO(LIGHTNING_BOSS_HARM, DeathType.BossFightMachine));
        // StopAllCoroutines also ends the running ShowHarmScene at its next yield, so
        // CameraSwitchToClose and the showStarted reset never run. The flag stays true, no further
        // harm scene can start and the camera stays far. The final scene is started after the
        // stop, so it is not cancelled.
        if (boss.IsDead()) {
            StopAllCoroutines();
            StartCoroutine(ShowFinalScene());
        }
    }

    private void ResetElectricityButtons() {
        // The fields are written directly, bypassing the setters, so resetting does not re-run the
        // readiness check.
        leftSwitchOn = false;
        rightSwitchOn = false;
        leftElectricityButton.ButtonEnabled = false;
        rightElectricityButton.ButtonEnabled = false;
    }

    private void CameraSwitchToFar() {
        camera.GlobalView = true;
    }

    private void CameraSwitchToClose() {
        camera.GlobalView = false;
    }

    private void DestroyAllLightnings() {
        // FindObjectsOfType returns only the active lightning objects in the scene.
        LightningBehaviour[] lightnings = GameObject.FindObjectsOfType<LightningBehaviour>();
        foreach (var lightning in lightnings) {
            lightning.Kill();
        }
    }
}
