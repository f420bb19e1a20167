// Stand-in for the platform service's user stats and achievements (Steamworks.SteamUserStats): a plain in-memory store.
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// The player's stats (whole numbers by name) and unlocked achievements, kept in memory. Every
    /// call fails (returns false, changes nothing) while <see cref="SteamManager.Initialized"/> is false.
    /// A stat never set reads as 0.
    /// </summary>
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        private static readonly HashSet<string> achievements = new HashSet<string>();

        /// <summary>Asks for the player's current stats; true when the service is running.</summary>
        public static bool RequestCurrentStats()
        {
            return SteamManager.Initialized;
        }

        /// <summary>Reads a stat; a stat never set is 0.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            if (!SteamManager.Initialized || pchName == null)
            {
                return false;
            }
            stats.TryGetValue(pchName, out pData);
            return true;
        }

        /// <summary>Sets a stat.</summary>
        public static bool SetStat(string pchName, int nData)
        {
            if (!SteamManager.Initialized || pchName == null)
            {
                return false;
            }
            stats[pchName] = nData;
            return true;
        }

        /// <summary>Unlocks an achievement.</summary>
        public static bool SetAchievement(string pchName)
        {
            if (!SteamManager.Initialized || pchName == null)
            {
                return false;
            }
            achievements.Add(pchName);
            return true;
        }

        /// <summary>Reads whether an achievement is unlocked.</summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            if (!SteamManager.Initialized || pchName == null)
            {
                return false;
            }
            pbAchieved = achievements.Contains(pchName);
            return true;
        }

        /// <summary>Sends the stats and achievements to the service; true when it is running.</summary>
        public static bool StoreStats()
        {
            return SteamManager.Initialized;
        }

        /// <summary>Empties the store (the service starting afresh).</summary>
        internal static void Clear()
        {
            stats.Clear();
            achievements.Clear();
        }
    }
}
