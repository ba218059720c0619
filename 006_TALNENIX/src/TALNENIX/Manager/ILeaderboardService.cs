using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using TALNENIX.Common;

namespace TALNENIX.Manager
{
    /// <summary>
    /// 리더보드 서비스 인터페이스
    /// 플랫폼별 리더보드 서비스의 공통 기능을 정의합니다.
    /// </summary>
    public interface ILeaderboardService
    {
        /// <summary>
        /// 플랫폼별 계정 ID 가져오기 (Account ID)
        /// PSN: AccountId
        /// Steam: SteamID64
        /// </summary>
        string GetAccountId();

        /// <summary>
        /// 점수 기록
        /// </summary>
        /// <param name="leaderboardType">리더보드 종류</param>
        /// <param name="score">점수</param>
        /// <param name="heroType">사용 영웅 (스냅샷)</param>
        UniTask<LeaderboardEntry> RecordScoreAsync(LeaderboardType leaderboardType, long score, HeroType heroType);

        /// <summary>
        /// 랭킹 조회
        /// </summary>
        /// <param name="leaderboardType">리더보드 종류</param>
        /// <param name="range">조회 범위</param>
        UniTask<List<LeaderboardEntry>> GetRankingAsync(LeaderboardType leaderboardType, LeaderboardRankingRange range);

        /// <summary>
        /// 점수 기록 완료 시 발행. Param: TotalEntries, MyRank
        /// </summary>
        event Action<long, int> OnScoreRecorded;

        /// <summary>
        /// 랭킹 로드 완료 시 발행
        /// </summary>
        event Action<List<LeaderboardEntry>> OnRankingLoaded;

        /// <summary>
        /// 에러 발생 시 발행
        /// </summary>
        event Action<string> OnError;
    }
}
