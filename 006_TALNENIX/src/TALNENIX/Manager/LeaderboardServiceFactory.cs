/*
 * Uses the Steam leaderboard service when a SteamManager singleton exists and reports Steam
 * initialized, otherwise the local service.
 */
using Dradaria;
using Dradaria.Extensions;
using Dradaria.SteamWork;
using UnityEngine;

namespace TALNENIX.Manager
{
    public static class LeaderboardServiceFactory
    {
        public static ILeaderboardService CreateLeaderboardService()
        {
            if (Singleton<SteamManager>.HasInstance && Singleton<SteamManager>.Instance.IsSteamInitialized)
            {
                return new SteamLeaderboardService();
            }
            else
            {
                return new LocalLeaderboardService();
            }
        }
    }
}
