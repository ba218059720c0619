/*
 * Reads and writes Steam leaderboards as tasks. Each public method first gets the board handle
 * through FindBoard, which returns null when SteamManager is not ready and caches each handle it
 * finds by name. Call turns a Steam API call handle into a task and keeps its CallResult in
 * Pending until the callback fires. That callback fires only while SteamManager's Update pumps
 * SteamAPI.RunCallbacks, so an awaited call finishes only while that runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Steamworks;

namespace Dradaria.SteamWork
{
    /// <summary>One row of a Steam leaderboard.</summary>
    public class LeaderboardEntry
    {
        public int Rank;
        public ulong SteamId;
        public string UserName;
        public int Score;
        /// <summary>
        /// Holds only the details the entry has, so it has at most DETAIL_COUNT values and is empty
        /// when the entry has none.
        /// </summary>
        public int[] Details;
    }

    /// <summary>
    /// Steam leaderboards, found by name. Without Steam nothing is uploaded and no entry is read.
    /// </summary>
    public static class SteamLeaderboards
    {
        /// <summary>Number of detail values stored with each score.</summary>
        public const int DETAIL_COUNT = 1;

        /// <summary>
        /// Holds only boards that were found, so a missing name is looked up again on every call.
        /// </summary>
        private static readonly Dictionary<string, SteamLeaderboard_t> Boards = new Dictionary<string, SteamLeaderboard_t>();
        // Keeps pending call results alive until Steam answers.
        private static readonly HashSet<object> Pending = new HashSet<object>();

        public static async Task<bool> UploadScore(string leaderboardName, int score, int[] details, ELeaderboardUploadScoreMethod method)
        {
            var board = await FindBoard(leaderboardName);
            if (board == null) return false;
            // A null details array uploads a score with zero details.
            var uploaded = await Call<LeaderboardScoreUploaded_t>(
                SteamUserStats.UploadLeaderboardScore(board.Value, method, score, details, details?.Length ?? 0));
            // A null result, from an invalid call or an I/O failure, counts as a failed upload, as
            // does a zero m_bSuccess.
            return uploaded.HasValue && uploaded.Value.m_bSuccess != 0;
        }

        /// <summary>The entries ranked start..end (for AroundUser, relative to the user).</summary>
        public static async Task<List<LeaderboardEntry>> GetLeaderboardEntries(string leaderboardName, int start, int end, ELeaderboardDataRequest request)
        {
            var entries = new List<LeaderboardEntry>();
            var board = await FindBoard(leaderboardName);
            if (board == null) return entries;
            var downloaded = await Call<LeaderboardScoresDownloaded_t>(SteamUserStats.DownloadLeaderboardEntries(board.Value, request, start, end));
            // A failed download gives the same empty list as a missing board.
            if (downloaded == null) return entries;

            for (int i = 0; i < downloaded.Value.m_cEntryCount; i++)
            {
                // Each entry gets its own array, because Take below copies only its first
                // m_cDetails values; with DETAIL_COUNT 1 and m_cDetails 0, Details is empty.
                var details = new int[DETAIL_COUNT];
                // An entry that cannot be read is skipped, so the list can be shorter than
                // m_cEntryCount.
                if (!SteamUserStats.GetDownloadedLeaderboardEntry(downloaded.Value.m_hSteamLeaderboardEntries, i, out var entry, details, DETAIL_COUNT)) continue;
                entries.Add(new LeaderboardEntry
                {
                    Rank = entry.m_nGlobalRank,
                    SteamId = entry.m_steamIDUser.m_SteamID,
                    UserName = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser),
                    Score = entry.m_nScore,
                    Details = details.Take(entry.m_cDetails).ToArray(),
                });
            }
            return entries;
        }

        /// <summary>The current user's entry, or null when the user has none.</summary>
        public static async Task<LeaderboardEntry> GetUserLeaderboardEntry(string leaderboardName) =>
            (await GetLeaderboardEntries(leaderboardName, 0, 0, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)).FirstOrDefault();

        public static async Task<int> GetLeaderboardEntryCount(string leaderboardName)
        {
            var board = await FindBoard(leaderboardName);
            // Only the board lookup is awaited; the count comes from a direct call on the handle.
            return board == null ? 0 : SteamUserStats.GetLeaderboardEntryCount(board.Value);
        }

        private static async Task<SteamLeaderboard_t?> FindBoard(string leaderboardName)
        {
            if (!SteamManager.IsReady) return null;
            if (Boards.TryGetValue(leaderboardName, out var known)) return known;
            var found = await Call<LeaderboardFindResult_t>(SteamUserStats.FindLeaderboard(leaderboardName));
            if (found == null || found.Value.m_bLeaderboardFound == 0) return null;
            // The assignment both caches the handle and returns it as the nullable result.
            return Boards[leaderboardName] = found.Value.m_hSteamLeaderboard;
        }

        /// <summary>Waits for an API call's result; null for an invalid call or an I/O failure.</summary>
        private static Task<T?> Call<T>(SteamAPICall_t call) where T : struct
        {
            // Steam gives an invalid handle when it could not start the call; no callback would
            // come, so the task finishes at once with null.
            if (call.Equals(SteamAPICall_t.Invalid)) return Task.FromResult<T?>(null);
            var completion = new TaskCompletionSource<T?>();
            CallResult<T> callResult = null;
            // callResult is declared first so that the lambda can remove this same object from
            // Pending.
            callResult = CallResult<T>.Create((result, ioFailure) =>
            {
                Pending.Remove(callResult);
                // TrySetResult stores null on an I/O failure and otherwise the result.
                completion.TrySetResult(ioFailure ? null : result);
            });
            // Pending is filled before Set, so the object is already held when Steam can answer.
            Pending.Add(callResult);
            callResult.Set(call);
            return completion.Task;
        }
    }
}
