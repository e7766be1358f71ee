/*
 * Story-mode rules: time in the level accumulates every frame, and on a win it becomes a score
 * that shrinks with time and doubles if the level's special item was taken. A win fills the win
 * menu, grants the level trophy when the item was taken, posts the score, records passing time to
 * analytics and unlocks the next level. Start and end timestamps are kept per level in
 * PlayerPrefs, so passing time spans every attempt from the first start to the first win.
 */
using System;
using UnityEngine;

internal class GameRulesStory : GameRulesCommon, GameController.IGameEventListener {

    public const float TIME_SCORE_MULTIPLICATOR = 10.0f;
    public const float TIME_SCORE_MAX = 10000.0f;
    public const float SPECIAL_ITEM_MULTIPLICATOR = 2.0f;

    private int score;

    private float time;
    private DateTime startTime;
    private DateTime endTime;

    /// <summary>
    /// Set by OnBonusTaken and never cleared, so it holds for the rest of the level.
    /// </summary>
    private bool specialItemTaken;

    protected override void Init() {
        base.Init();
        GameController.getInstance().AddListener(this);
        startTime = DateTime.Now;      
        SaveStartTime();
    }

    protected override void Destroy() {
        base.Destroy();
        GameController.getInstance().RemoveListener(this);
    }
        
    private void Update() {
        // Uses Time.deltaTime, which is scaled by Time.timeScale.
        time += Time.deltaTime;
    }

    public void OnGameOver(DeathType death) {
        base.OnGameOver(death);
        endTime = DateTime.Now;
        GetGameOverMenu().GetComponent<StoryMenuDeath>().SetTime(time);       
    }
    
    public void OnGameUserPaused() {
        GetPauseMenu().GetComponent<CommonMenuPause>().SetSpecialIconActive(specialItemTaken).SetTime(time);
    }  

    public void OnGameWin() {
        endTime = DateTime.Now;
        // The score must be computed before the win menu reads it and before SendScore posts it.
        UpdateScores();
        GetWinMenu().GetComponent<StoryMenuWin>().SetSpecialIconActive(specialItemTaken).SetTime(time).SetScores(score);
        if (specialItemTaken) {
            OnTrophyGained();
        }
        SendScore();
        SaveEndTime();
        // Unlocks the level whose index follows the loaded one.
        ApplicationController.GetInstance().SetLevelOpen(Application.loadedLevel + 1);
    }

    private void UpdateScores() {
        // The score is 10000 minus 10 per second, rounded and floored at zero, then doubled with
        // the item. At 123.4 s this gives 8766, or 17532 with the item; at 1000 s or more it gives
        // 0.
        double multScore = Math.Round(TIME_SCORE_MAX - time * TIME_SCORE_MULTIPLICATOR);
        score = (int)((multScore >= 0 ? multScore : 0) * (specialItemTaken ? SPECIAL_ITEM_MULTIPLICATOR : 1));
    }

    public void OnBonusTaken(GameObject obj) {
        specialItemTaken = true;
    }

    private void SendScore()
    {
        GameSingletons.GetSocialApi().SendScore(GameSocialConstants.LEVEL_LEADERBOARDS[Application.loadedLevel], score);
    }

    private void OnTrophyGained()
    {
        // The same per-level id is used for the local trophy and for the social achievement.
        ApplicationController.GetInstance().AddGainedTrophy(GameSocialConstants.LEVEL_TROPHIES[Application.loadedLevel]);
        GameSingletons.GetSocialApi().SetAchievementProgress(GameSocialConstants.LEVEL_TROPHIES[Application.loadedLevel], 100.0);
        ApplicationController.GetInstance().UpdateTrophyAchievementsProgress();
    }

    private void SaveStartTime() {
        string STARTTIME_KEY = String.Format("{0}{1}", "passingstart", Application.loadedLevel);
        // Written only once, so later attempts keep the time of the first start.
        if (!PlayerPrefs.HasKey(STARTTIME_KEY)) {
            PlayerPrefs.SetString(STARTTIME_KEY, DateTime.Now.Ticks.ToString());
        }
    }

    private void SaveEndTime() {
        string ENDTIME_KEY = String.Format("{0}{1}", "passingend", Application.loadedLevel);
        // Only the first win of a level logs passing time; the difference is in 100-nanosecond
        // ticks, which TimeSpan takes directly.
        if (!PlayerPrefs.HasKey(ENDTIME_KEY)) {
            PlayerPrefs.SetString(ENDTIME_KEY, DateTime.Now.Ticks.ToString());
            string STARTTIME_KEY = String.Format("{0}{1}", "passingstart", Application.loadedLevel);
            if (PlayerPrefs.HasKey(STARTTIME_KEY)) {
                long passingTime = DateTime.Now.Ticks - Int64.Parse(PlayerPrefs.GetString(STARTTIME_KEY));
                GoogleAnalytics.instance.LogTimeEvent(string.Format("Level {0} Passing Time", Application.loadedLevel), new TimeSpan(passingTime));
                // On level 8, the total time since level 1 was first started is logged as well.
                if (Application.loadedLevel == 8) {
                    string FIRSTTIME_KEY = String.Format("{0}{1}", "passingstart", 1);
                    if (PlayerPrefs.HasKey(FIRSTTIME_KEY)) {
                        long totalTime = DateTime.Now.Ticks - Int64.Parse(PlayerPrefs.GetString(FIRSTTIME_KEY));
                        GoogleAnalytics.instance.LogTimeEvent(string.Format("Level {0} Passing Time From Start", Application.loadedLevel), new TimeSpan(totalTime));
                    }
                }
            }
        }
    }
}
