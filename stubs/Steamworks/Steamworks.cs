// Stand-in for Steamworks.NET (Steamworks): Steam is not running here. SteamAPI.Init fails, no DLC
// is installed or owned, the user has no id or name, stats and achievements are not stored, leaderboard
// requests are not sent (they return an invalid call handle, so no call result ever arrives), and the
// Steam Cloud holds no file and takes none. No callback is ever dispatched.
using System;

namespace Steamworks
{
    public static partial class SteamAPI
    {
        public static bool Init() => false;
        public static void RunCallbacks() { }
        public static void Shutdown() { }
    }

    public partial struct CSteamID
    {
        public ulong m_SteamID;
        public override string ToString() => m_SteamID.ToString();
    }

    public partial struct AppId_t
    {
        public uint m_AppId;
        public static explicit operator AppId_t(uint value) => new AppId_t { m_AppId = value };
    }

    public partial struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public static readonly SteamAPICall_t Invalid = default;
    }

    public partial struct SteamLeaderboard_t { public ulong m_SteamLeaderboard; }

    public partial struct SteamLeaderboardEntries_t { public ulong m_SteamLeaderboardEntries; }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone = 0,
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
        k_ELeaderboardUploadScoreMethodForceUpdate = 2,
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal = 0,
        k_ELeaderboardDataRequestGlobalAroundUser = 1,
        k_ELeaderboardDataRequestFriends = 2,
        k_ELeaderboardDataRequestUsers = 3,
    }

    public partial struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public partial struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
    }

    public partial struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public partial struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    public partial struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public static partial class SteamUser
    {
        public static CSteamID GetSteamID() => default;
    }

    public static partial class SteamFriends
    {
        public static string GetPersonaName() => string.Empty;
        public static string GetFriendPersonaName(CSteamID steamIDFriend) => string.Empty;
        /// <summary>
        /// Does nothing here. In Steamworks.NET, this call opens the page in the Steam overlay.
        /// </summary>
        public static void ActivateGameOverlayToWebPage(string pchURL) { }
    }

    public static partial class SteamApps
    {
        public static bool BIsDlcInstalled(AppId_t appID) => false;
    }

    public static partial class SteamUserStats
    {
        public static uint GetNumAchievements() => 0;
        public static string GetAchievementName(uint iAchievement) => string.Empty;
        public static bool SetAchievement(string pchName) => false;
        public static bool SetStat(string pchName, int nData) => false;
        public static bool StoreStats() => false;
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) => SteamAPICall_t.Invalid;
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount) => SteamAPICall_t.Invalid;
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd) => SteamAPICall_t.Invalid;
        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard) => 0;

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default;
            return false;
        }
    }

    public static partial class SteamRemoteStorage
    {
        public static bool FileExists(string pchFile) => false;
        public static int GetFileSize(string pchFile) => 0;
        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead) => 0;
        public static bool FileWrite(string pchFile, byte[] pvData, int cubData) => false;
        public static bool FileDelete(string pchFile) => false;
    }

    /// <summary>A handler for a Steam callback; none is dispatched here.</summary>
    public sealed partial class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        /// <summary>
        /// The handler is dropped here. In Steamworks.NET, Create registers it so that
        /// SteamAPI.RunCallbacks calls it.
        /// </summary>
        Callback(DispatchDelegate func) { }

        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);

        public void Dispose() { }
    }

    /// <summary>A handler for the result of an API call; none arrives here.</summary>
    public sealed partial class CallResult<T> where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        CallResult(APIDispatchDelegate func) { }

        public static CallResult<T> Create(APIDispatchDelegate func) => new CallResult<T>(func);

        public void Set(SteamAPICall_t hAPICall) { }
    }
}
