using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Reports achievements and scores to the social platform and reads them back; survives level
/// loads.
/// </summary>
public class SocialApiController : MonoBehaviour {

    void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    public void SetAchievementProgress(string id, double progress) {
        Social.ReportProgress(id, progress, success => Debug.Log("Achievement " + id + " reported: " + success));
    }

    public void SendScore(string leaderboard, int score) {
        Social.ReportScore(score, leaderboard, success => Debug.Log("Score " + score + " to " + leaderboard + " reported: " + success));
    }

    public void OpenLeaderboardScreen() {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// The callback gets the achievement with that id, or null when the player has none.
    /// </summary>
    public void LoadAchievement(string id, Action<IAchievement> callback) {
        Social.LoadAchievements(achievements => callback(Array.Find(achievements, a => a.id == id)));
    }

    public void LoadLeaderboard(string id, Action<IScore[]> callback) {
        Social.LoadScores(id, callback);
    }
}
