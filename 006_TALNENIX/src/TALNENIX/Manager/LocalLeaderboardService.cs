/*
 * Keeps leaderboards for a single local player in the save manager's LocalStorage, with one stored
 * list per leaderboard type. RecordScoreAsync loads the list, appends the new score, re-sorts and
 * renumbers it, trims it to 100 entries and saves it back. GetRankingAsync loads the list and cuts
 * it to the requested window of ranks. Both methods complete synchronously despite their async
 * signatures, and they report results through events as well as return values. Failures become an
 * OnError call with a null or empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using Dradaria;
using MoreMountains.Tools;

namespace TALNENIX.Manager
{
    /// <summary>
    /// 로컬 파일 저장소를 사용하여 리더보드를 관리하는 서비스
    /// </summary>
    public class LocalLeaderboardService : ILeaderboardService
    {
        public event Action<long, int> OnScoreRecorded;
        public event Action<List<LeaderboardEntry>> OnRankingLoaded;
        public event Action<string> OnError;

        public string GetUserId()
        {
            return "0";
        }

        /// <summary>
        /// User and account ids are fixed at "0", so every entry this service writes carries the
        /// same AccountId.
        /// </summary>
        public string GetAccountId()
        {
            return "0";
        }

        public string GetUserName()
        {
            return "Player";
        }

        public async UniTask<LeaderboardEntry> RecordScoreAsync(LeaderboardType leaderboardType, long score, HeroType heroType)
        {
            // Awaiting an already completed task adds no delay, so the whole method runs on the
            // caller's frame.
            await UniTask.CompletedTask;
            
            try
            {
                var entries = LoadLeaderboard(leaderboardType);
                
                // 새 항목 추가
                var newEntry = new LeaderboardEntry
                {
                    Rank = 0, // 정렬 후 설정됨
                    AccountId = GetAccountId(),
                    UserName = GetUserName(),
                    HeroType = heroType,
                    Score = score
                };
                
                // OrderByDescending is stable, so a new score tied with older ones lands after
                // them. With stored scores 500 and 300, adding 300 gives the old entries ranks 1
                // and 2 and the new entry rank 3.
                entries.Add(newEntry);
                
                // 점수별로 정렬
                entries = entries.OrderByDescending(e => e.Score).ToList();
                
                // 순위 재설정
                for (int i = 0; i < entries.Count; i++)
                {
                    entries[i].Rank = i + 1;
                }
                
                // 최대 저장 항목 수 제한 (100개)
                if (entries.Count > 100)
                {
                    // Keeps ranks 1 to 100. With 100 stored entries and a new lowest score, the
                    // new entry is the one dropped.
                    entries = entries.Take(100).ToList();
                }
                
                // SaveLeaderboard rethrows its errors, which land in the catch below and yield
                // null.
                SaveLeaderboard(leaderboardType, entries);
                
                // 해당 항목의 순위 찾기
                var entryRank = entries.FirstOrDefault(e => e.AccountId == newEntry.AccountId && e.Score == newEntry.Score)?.Rank ?? 0;
                // The lookup takes the first entry with this account and score. A tie therefore
                // reports the earlier entry's rank (2 in the example above), and an entry trimmed
                // away reports 0.
                newEntry.Rank = entryRank;
                
                D.Log($"점수 기록 완료: {score}, 순위: {entryRank}");
                OnScoreRecorded?.Invoke(score, entryRank);
                
                return newEntry;
            }
            catch (Exception ex)
            {
                string errorMessage = $"점수 기록 중 예외 발생: {ex.Message}";
                D.Warn(errorMessage);
                OnError?.Invoke(errorMessage);
                return null;
            }
        }

        public async UniTask<List<LeaderboardEntry>> GetRankingAsync(LeaderboardType leaderboardType, LeaderboardRankingRange range)
        {
            await UniTask.CompletedTask;
            
            try
            {
                var entries = LoadLeaderboard(leaderboardType);
                
                // 요청된 범위에 따라 필터링
                var filteredEntries = FilterEntriesByRange(entries, range);
                
                D.Log($"랭킹 정보 로드 완료: {filteredEntries.Count}개 항목 (필터링됨: {entries.Count}개 중)");
                OnRankingLoaded?.Invoke(filteredEntries);
                
                return filteredEntries;
            }
            catch (Exception ex)
            {
                string errorMessage = $"랭킹 정보 로드 중 예외 발생: {ex.Message}";
                D.Warn(errorMessage);
                OnError?.Invoke(errorMessage);
                return new List<LeaderboardEntry>();
            }
        }

        #region 로컬 저장소 관련 메서드

        /// <summary>
        /// 로컬 저장소에서 리더보드 데이터 로드
        /// </summary>
        private List<LeaderboardEntry> LoadLeaderboard(LeaderboardType leaderboardType)
        {
            // Read failures are logged and turned into an empty list instead of an exception, so
            // callers carry on from an empty board.
            try
            {
                // LocalStorage에서 리더보드 데이터 가져오기
                LocalStorage storage = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage;
                // The key is the prefix followed by the enum value's name, giving each leaderboard
                // type its own stored list.
                string key = $"{LocalSaveKey.LEADERBOARD_DATA_PREFIX}{leaderboardType}";

                // 기본값 설정
                var defaultData = new LeaderboardData();

                // 저장소에서 데이터 가져오기
                var leaderboardData = storage.Get(key, defaultData);

                return leaderboardData?.Entries ?? new List<LeaderboardEntry>();
            }
            catch (Exception ex)
            {
                D.Warn($"리더보드 데이터 로드 중 예외 발생: {ex.Message}");
                return new List<LeaderboardEntry>();
            }
        }

        /// <summary>
        /// 로컬 저장소에 리더보드 데이터 저장
        /// </summary>
        private void SaveLeaderboard(LeaderboardType leaderboardType, List<LeaderboardEntry> entries)
        {
            try
            {
                // LeaderboardData 객체 생성
                var leaderboardData = new LeaderboardData
                {
                    Entries = entries
                };

                // LocalStorage에 저장
                LocalStorage storage = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage;
                string key = $"{LocalSaveKey.LEADERBOARD_DATA_PREFIX}{leaderboardType}";

                // 리더보드 데이터 저장
                storage.Set(key, leaderboardData);

                // LocalStorage의 모든 변경사항을 파일에 저장
                MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.Save(false);
            }
            catch (Exception ex)
            {
                D.Warn($"리더보드 데이터 저장 중 예외 발생: {ex.Message}");
                // Rethrown so that RecordScoreAsync can report the failure through OnError.
                throw;
            }
        }


        #endregion

        #region 범위 필터링 메서드

        /// <summary>
        /// 지정된 범위 설정에 따라 리더보드 항목 필터링
        /// </summary>
        private List<LeaderboardEntry> FilterEntriesByRange(List<LeaderboardEntry> entries, LeaderboardRankingRange range)
        {
            if (entries == null || entries.Count == 0)
            {
                return new List<LeaderboardEntry>();
            }
            
            switch (range.Type)
            {
                case LeaderboardRankingRangeType.Range:
                    // 지정된 시작 ~ 끝 순위까지 필터링
                    int startRank = Math.Max(1, range.OffSet); // 1부터 시작하는 랭킹
                    // OffSet is used directly as the first rank kept and Limit as the last,
                    // clamped to 1 and to the entry count. With 25 entries, OffSet 0 and Limit 10
                    // keep ranks 1 to 10.
                    int endRank = Math.Min(entries.Count, range.Limit);
                    
                    // With 5 entries and OffSet 8, the window runs from 8 to 5 and is empty, so a
                    // warning is logged and nothing is returned.
                    if (startRank > endRank)
                    {
                        D.Warn($"잘못된 범위: 시작 순위({startRank})가 끝 순위({endRank})보다 큽니다");
                        return new List<LeaderboardEntry>();
                    }
                    
                    return entries.Where(e => e.Rank >= startRank && e.Rank <= endRank).ToList();
                
                case LeaderboardRankingRangeType.AroundUser:
                    // 사용자 주변의 랭킹만 가져오기
                    return GetEntriesAroundUser(entries, range);
                
                default:
                    D.Warn($"알 수 없는 범위 타입: {range.Type}");
                    // An unknown range type returns the full list unfiltered.
                    return entries;
            }
        }
        
        /// <summary>
        /// 사용자 주변의 랭킹 항목 가져오기
        /// </summary>
        private List<LeaderboardEntry> GetEntriesAroundUser(List<LeaderboardEntry> entries, LeaderboardRankingRange range)
        {
            if (entries == null || entries.Count == 0)
            {
                return new List<LeaderboardEntry>();
            }
            
            // 현재 사용자 식별자 확인
            string currentUserId = GetUserId();
            string currentAccountId = GetAccountId();
            
            // 현재 사용자의 항목 찾기
            var userEntry = entries.FirstOrDefault(e => e.AccountId == currentAccountId);
            
            // Every locally written entry has AccountId "0", so the match is the first entry in
            // stored order, which is the top rank.
            if (userEntry == null)
            {
                D.Warn($"현재 사용자({currentAccountId})의 랭킹을 찾을 수 없습니다");
                return new List<LeaderboardEntry>();
            }
            
            int userRank = userEntry.Rank;
            int centerLimit = range.CenterToEdgeLimit;
            
            D.Log($"사용자 주변 랭킹 계산: 사용자 순위 {userRank}, 주변 {centerLimit}개");
            
            // 사용자 주변 항목만 가져오기
            int startRank = Math.Max(1, userRank - centerLimit);
            // The window reaches CenterToEdgeLimit ranks on each side, clipped at 1 and at the
            // entry count. User rank 1 with a limit of 2 in a list of 8 keeps ranks 1 to 3.
            int endRank = Math.Min(entries.Count, userRank + centerLimit);
            
            var result = entries.Where(e => e.Rank >= startRank && e.Rank <= endRank).ToList();
            
            D.Log($"사용자 주변 랭킹 결과: {result.Count}개 (순위 {startRank}-{endRank})");
            
            return result;
        }
        
        #endregion

        /// <summary>
        /// 리더보드 데이터를 저장하기 위한 데이터 클래스
        /// </summary>
        [Serializable]
        private class LeaderboardData
        {
            /// <summary>
            /// Initialized to an empty list so that a fresh default value never carries a null
            /// list.
            /// </summary>
            public List<LeaderboardEntry> Entries = new List<LeaderboardEntry>();
        }
    }
}
