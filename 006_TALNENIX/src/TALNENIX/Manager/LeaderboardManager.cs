/*
 * Records and reads scores through one ILeaderboardService chosen by LeaderboardServiceFactory in
 * Awake. The service's three events are re-raised as this manager's events, with logging, and
 * detached again in OnDestroy. Each async call first checks IsInitialized. When the check fails,
 * it warns and raises OnError, then returns null or an empty list instead of reaching the service.
 * GetMyRankAsync fetches a ranking page and picks the entry whose AccountId matches the service's
 * account. LeaderboardEntry is the serializable row type passed back by these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using TALNENIX.Common;
using TALNENIX.Model;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    [Serializable]
    public class LeaderboardEntry
    {
        /// <summary>
        /// BoardId and TotalCount have setters only, and their values live in these two fields.
        /// </summary>
        private int _boardId;
        private int _totalCount;
        
        public int Rank { get; set; }
        public int BoardId { set { _boardId = value; } }
        public float Percentage { get; set; }
        public int TotalCount { set { _totalCount = value; } }
        public string AccountId { get; set; }
        public string UserName { get; set; }
        public HeroType HeroType { get; set; }
        public long Score { get; set; }
        
        /// <summary>
        /// Rank, Percentage and Score start at 0, and the strings start empty rather than null.
        /// </summary>
        public LeaderboardEntry()
        {
            Rank = 0;
            AccountId = "";
            UserName = "";
            HeroType = HeroType.Yuri;
        }
    }
    
    public class LeaderboardManager : MMPersistentSingleton<LeaderboardManager>
    {
        private ILeaderboardService leaderboardService;
        private bool isInitialized = false;

        public event Action<long, int> OnScoreRecorded;
        public event Action<List<LeaderboardEntry>> OnRankingLoaded;
        public event Action<string> OnError;
        public bool IsInitialized => isInitialized;

        /// <summary>
        /// If the factory or a subscription throws, isInitialized stays false, so every later async
        /// call takes the not-initialized branch.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            
            try
            {
                leaderboardService = LeaderboardServiceFactory.CreateLeaderboardService();
                leaderboardService.OnScoreRecorded += HandleScoreRecorded;
                leaderboardService.OnRankingLoaded += HandleRankingLoaded;
                leaderboardService.OnError += HandleError;

                isInitialized = true;
                D.Log("리더보드 매니저 초기화 완료");
            }
            catch (Exception e)
            {
                D.Warn($"리더보드 매니저 초기화 중 예외 발생: {e.Message}");
                OnError?.Invoke($"리더보드 매니저 초기화 실패: {e.Message}");
            }
        }

        /// <summary>
        /// Detaches exactly the three handlers attached in Awake.
        /// </summary>
        private void OnDestroy()
        {
            if (leaderboardService != null)
            {
                leaderboardService.OnScoreRecorded -= HandleScoreRecorded;
                leaderboardService.OnRankingLoaded -= HandleRankingLoaded;
                leaderboardService.OnError -= HandleError;
            }
        }
        
        /// <summary>
        /// Returns null when not initialized. Otherwise it returns the service's result unchanged.
        /// </summary>
        public async UniTask<LeaderboardEntry> RecordScoreAsync(LeaderboardType leaderboardType, long score, HeroType heroType)
        {
            if (!IsInitialized) 
            {
                var errorMsg = "리더보드 매니저가 초기화되지 않았습니다";
                D.Warn(errorMsg);
                OnError?.Invoke(errorMsg);
                return null;
            }
            
            D.Log($"점수 기록 요청: {score}");
            
            if (leaderboardService != null)
            {
                return await leaderboardService.RecordScoreAsync(leaderboardType, score, heroType);
            }
            
            return null;
        }
        
        /// <summary>
        /// Returns an empty list rather than null on the guard path.
        /// </summary>
        public async UniTask<List<LeaderboardEntry>> GetRankingAsync(LeaderboardType leaderboardType, LeaderboardRankingRange range)
        {
            if (!IsInitialized)
            {
                var errorMsg = "리더보드 매니저가 초기화되지 않았습니다";
                D.Warn(errorMsg);
                OnError?.Invoke(errorMsg);
                return new List<LeaderboardEntry>();
            }
            
            D.Log($"랭킹 정보 요청 (범위: {range.Type})");
            
            if (leaderboardService != null)
            {
                return await leaderboardService.GetRankingAsync(leaderboardType, range);
            }
            
            return new List<LeaderboardEntry>();
        }
        
        /// <summary>
        /// Requests a range constructed with 1 and returns the entry matching this account. It
        /// returns null if the account is not in that returned page.
        /// </summary>
        public async UniTask<LeaderboardEntry> GetMyRankAsync(LeaderboardType leaderboardType)
        {
            if (!IsInitialized)
            {
                var errorMsg = "리더보드 매니저가 초기화되지 않았습니다";
                D.Warn(errorMsg);
                OnError?.Invoke(errorMsg);
                return null;
            }
            
            if (leaderboardService != null)
            {
                LeaderboardRankingRange range = new LeaderboardRankingRange(1);
                var ranking = await leaderboardService.GetRankingAsync(leaderboardType, range);
                return ranking.FirstOrDefault(w => w.AccountId == leaderboardService.GetAccountId());
            }
            
            return null;
        }
        
        /// <summary>
        /// These three handlers only log and re-raise, so subscribers to this manager see exactly
        /// the service's event arguments.
        /// </summary>
        private void HandleScoreRecorded(long score, int rank)
        {
            D.Log($"점수 기록 완료 처리: {score}, 순위: {rank}");
            OnScoreRecorded?.Invoke(score, rank);
        }
        
        private void HandleRankingLoaded(List<LeaderboardEntry> entries)
        {
            D.Log($"랭킹 정보 로드 완료 처리: {entries?.Count ?? 0}개 항목");
            OnRankingLoaded?.Invoke(entries);
        }
        
        private void HandleError(string errorMessage)
        {
            D.Warn($"리더보드 에러 처리: {errorMessage}");
            OnError?.Invoke(errorMessage);
        }
    }
}
