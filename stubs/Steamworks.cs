// Stand-in for Steamworks.NET (SteamManager, Steamworks.SteamFriends, SteamUserStats), a platform service.
// A local Steam client: the user is this machine's user; stats and achievements are kept in memory and
// StoreStats reports what was stored. No Steam is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    /// <summary>
    /// Always true here, unlike Steamworks.NET, where it reports whether the Steam API started.
    /// </summary>
    public static bool Initialized { get { return true; } }
}

namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName() { return Environment.UserName; }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> achievements = new HashSet<string>();
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        /// <summary>What the last StoreStats sent: the stats and achievements as they stood.</summary>
        public static string Stored { get; private set; } = "";

        public static bool SetAchievement(string name) { achievements.Add(name); return true; }
        public static bool SetStat(string name, int data) { stats[name] = data; return true; }
        public static bool GetStat(string name, out int data) { return stats.TryGetValue(name, out data); }
        public static bool StoreStats()
        {
            Stored = string.Join(", ", stats.OrderBy(s => s.Key).Select(s => s.Key + "=" + s.Value).Concat(achievements.OrderBy(a => a)));
            Debug.Log("Steam stats stored: " + Stored);
            return true;
        }
        internal static void ResetAll() { achievements.Clear(); stats.Clear(); Stored = ""; }
    }
}
