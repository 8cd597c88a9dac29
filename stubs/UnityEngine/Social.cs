// Stand-in for Unity's Social API and Game Center (UnityEngine.Social, UnityEngine.SocialPlatforms[.GameCenter]).
// As on a desktop, Social is a local platform kept in memory: the local user authenticates, progress and scores
// reported are kept and shown in the log. No Game Center is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        static bool showsCompletionBanner;
        /// <summary>
        /// Only the flag is stored; no banner is ever shown, unlike Game Center on iOS, which shows
        /// one when an achievement completes.
        /// </summary>
        public static void ShowDefaultAchievementCompletionBanner(bool value) { showsCompletionBanner = value; }
        public static void ResetAllAchievements(Action<bool> callback)
        {
            Social.Achievements.Clear();
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        static LocalUser user = new LocalUser();
        internal static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static ILocalUser localUser { get { return user; } }

        internal static void Reset() { user = new LocalUser(); Achievements.Clear(); Scores.Clear(); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) Achievements[achievementID] = Math.Max(progress, Achievements.TryGetValue(achievementID, out double p) ? p : 0);
            callback?.Invoke(ok);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok && (!Scores.TryGetValue(board, out long best) || score > best)) Scores[board] = score;
            callback?.Invoke(ok);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(Achievements.Select(a => (IAchievement)new Achievement { id = a.Key, percentCompleted = a.Value }).ToArray());
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Achievements: " + (Achievements.Count == 0 ? "none" : string.Join(", ", Achievements.Select(a => a.Key + " " + a.Value + "%"))));
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + (Scores.Count == 0 ? "none" : string.Join(", ", Scores.Select(s => s.Key + " " + s.Value))));
        }
    }
}
