using System.Collections.Generic;
using Steamworks;

namespace Dradaria.SteamWork
{
    /// <summary>
    /// Steam achievements. Progress is kept in a Steam stat named like the achievement.
    /// </summary>
    public static class SteamAchievements
    {
        private static List<string> _achievements;

        /// <summary>Reads the achievement ids of the app; without Steam there are none to read.</summary>
        public static void Initialize()
        {
            _achievements = null;
            if (!SteamManager.IsReady) return;

            _achievements = new List<string>();
            uint count = SteamUserStats.GetNumAchievements();
            for (uint i = 0; i < count; i++) _achievements.Add(SteamUserStats.GetAchievementName(i));
        }

        /// <summary>The achievement ids read by Initialize; null when Steam was not available.</summary>
        public static List<string> GetAllAchievements() => _achievements;

        public static bool UnlockAchievement(string achievementId) =>
            SteamManager.IsReady && SteamUserStats.SetAchievement(achievementId) && SteamUserStats.StoreStats();

        public static bool SetAchievementProgress(string achievementId, int progress) =>
            SteamManager.IsReady && SteamUserStats.SetStat(achievementId, progress) && SteamUserStats.StoreStats();
    }
}
