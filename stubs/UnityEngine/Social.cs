// Stand-in for the Unity engine (UnityEngine): the Social API, a local platform standing in for the store's sign-in and leaderboard service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly List<Achievement> achievements = new List<Achievement>();
        static readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();

        /// <summary>
        /// Both reports succeed at once here with no signed-in user, where Unity's Social API
        /// expects Social.localUser to be authenticated first.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            var a = achievements.Find(x => x.id == achievementID);
            if (a == null) achievements.Add(a = new Achievement { id = achievementID });
            a.percentCompleted = Math.Max(a.percentCompleted, progress);
            if (callback != null) callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            var list = Board(board);
            list.Add(new Score { value = score });
            var sorted = list.OrderByDescending(s => s.value).ToList();
            list.Clear();
            list.AddRange(sorted);
            for (int i = 0; i < list.Count; i++) list[i].rank = i + 1;
            if (callback != null) callback(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(achievements.Select(a => (IAchievement)a.Copy()).ToArray());
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            callback(Board(leaderboardID).Select(s => (IScore)s.Copy()).ToArray());
        }

        public static void ShowAchievementsUI()
        {
            if (achievements.Count == 0) Debug.Log("[Social] achievements: none reported");
            foreach (var a in achievements)
                Debug.Log("[Social] achievement " + a.id + ": " + a.percentCompleted.ToString("0.##", CultureInfo.InvariantCulture) + "%" + (a.completed ? " completed" : ""));
        }

        public static void ShowLeaderboardUI()
        {
            if (boards.Values.All(l => l.Count == 0)) Debug.Log("[Social] leaderboards: no scores");
            foreach (var kv in boards)
                foreach (var s in kv.Value) Debug.Log("[Social] leaderboard " + kv.Key + " #" + s.rank + ": " + s.value);
        }

        internal static void ResetForHost()
        {
            achievements.Clear();
            boards.Clear();
        }

        static List<Score> Board(string id)
        {
            List<Score> list;
            if (!boards.TryGetValue(id, out list)) boards[id] = list = new List<Score>();
            return list;
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100.0; } }
            public Achievement Copy() { return (Achievement)MemberwiseClone(); }
        }

        class Score : IScore
        {
            public long value { get; set; }
            public int rank { get; set; }
            public Score Copy() { return (Score)MemberwiseClone(); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }

    public interface IScore
    {
        long value { get; }
    }
}
