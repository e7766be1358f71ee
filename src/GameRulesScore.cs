/*
 * Survival-mode rules: the score is kill points plus a bonus that grows with time survived,
 * recomputed every fixed step and pushed to the GUI. Kills are priced per enemy type, shown as
 * rising numbers and counted toward kill achievements, while time survived drives the time
 * achievements. On game over the death menu is filled with score, time and kills, and the score is
 * sent to the leaderboard for the loaded level.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameRulesScore : GameRulesCommon, GameController.IGameEventListener {

    private const float TIME_SCORE_MULTIPLICATOR = 10.0f;
    private const float TIME_BATCH_SIZE = 50f;

    /// <summary>
    /// Covers all four types GetEnemyBehaviourTypeOfGameObject can return, so the lookup in
    /// OnActorKilled always finds its key.
    /// </summary>
    private IDictionary<Type, int> scoreMap;
    private int killedEnemiesNumber;
    private int killedEnemiesScore;
    public int score;

    private float time;
    private DateTime startTime;
    private DateTime endTime;
        
    public GameRulesScore() {    
        scoreMap = new Dictionary<Type, int> { 
            { typeof(ZombieBehaviour), 100 }, { typeof(SlimerEnemyBehaviour), 200  }, 
            { typeof(FiendBehaviour), 200 }, { typeof(BearBehaviour), 1000 }          
        };
    }

    protected override void Init() {
        base.Init();
        GameController.getInstance().AddListener(this);
        startTime = DateTime.Now;
    }

    protected override void Destroy() {
        base.Destroy();
        GameController.getInstance().RemoveListener(this);
    }
        
    void FixedUpdate() {
        // Accumulates fixed-step time; the pause and death menus show this same value.
        time += Time.fixedDeltaTime;
        UpdateScore();
        CheckTimeAchievements();
    }

    private void OnDestroy() {
        GameController.getInstance().RemoveListener(this);
    }

    public override void OnActorKilled(GameObject obj) {
        base.OnActorKilled(obj);
        int scoreValue = 0;

        Type behaviourType = GetEnemyBehaviourTypeOfGameObject(obj);
        if (behaviourType != null) {
            scoreValue = scoreMap[behaviourType];
        }

        // Only recognised enemies score; any other killed object adds nothing and is not counted
        // as a kill.
        if (scoreValue > 0) {
            EffectDispatcher.PlayRisingNumber(obj.transform.localPosition, scoreValue);
            killedEnemiesNumber++;
            CheckKillAchievements();          
            killedEnemiesScore += scoreValue;
            UpdateScore();
        }
    }

    public override void OnGameOver(DeathType death) {
        base.OnGameOver(death);
        endTime = DateTime.Now;
        GetGameOverMenu().GetComponent<SurvivalMenuDeath>().SetScores(score).SetTime(time).SetKills(killedEnemiesNumber);
        SendScore();
    }

    public void OnGameUserPaused() {
        GetPauseMenu().GetComponent<CommonMenuPause>().SetTime(time);
    }
    public void OnGameWin() {}
    public void OnBonusTaken(GameObject obj) {}

    private void UpdateScore() {      
        // Every full 5 seconds adds 50 points. At 12.3 s, 123 / 50 = 2.46, which floors to 2,
        // giving 100.
        int timeScore = (int)Math.Floor(time * TIME_SCORE_MULTIPLICATOR / TIME_BATCH_SIZE) * 50;
        score = killedEnemiesScore + timeScore;
        UpdateGuiScore();
    }

    private void UpdateGuiScore()
    {
        GameSingletons.GetGUIController().SendMessage("UpdateCurrentScore", score);
    }

    private void CheckTimeAchievements() {
        // Once a threshold is passed, its achievement is reported again on every fixed step.
        if (time >= 180) {
            GameSingletons.GetSocialApi().SetAchievementProgress("<achievement-id-3-mins-alive>", 100.0);
        }
        if (time >= 360) {
            GameSingletons.GetSocialApi().SetAchievementProgress("<achievement-id-6-mins-alive>", 100.0);
        }
        if (time >= 600) {
            GameSingletons.GetSocialApi().SetAchievementProgress("<achievement-id-10-mins-alive>", 100.0);
        }
    }

    private void CheckKillAchievements() {
        // The comparisons are strict, so the 51st, 101st and 201st kills unlock these.
        if (killedEnemiesNumber > 50) {
            GameSingletons.GetSocialApi().SetAchievementProgress("<achievement-id-killer>", 100.0);
        }
        if (killedEnemiesNumber > 100) {
            GameSingletons.GetSocialApi().SetAchievementProgress("<achievement-id-maniac>", 100.0);
        }
        if (killedEnemiesNumber > 200) {
            GameSingletons.GetSocialApi().SetAchievementProgress("<achievement-id-serial-killer>", 100.0);
        }
    }

    private void SendScore() {
        // The leaderboard is chosen by loaded level index, so the table needs an entry for every
        // level that uses these rules.
        GameSingletons.GetSocialApi().SendScore(GameSocialConstants.LEVEL_LEADERBOARDS[Application.loadedLevel], score);
    }
}
