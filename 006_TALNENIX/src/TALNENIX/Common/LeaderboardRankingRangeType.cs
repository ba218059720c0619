namespace TALNENIX.Common
{
    /// <summary>
    /// 리더보드 랭킹 범위 타입
    /// </summary>
    public enum LeaderboardRankingRangeType
    {
        /// <summary>
        /// 지정 범위 (예: 1~100위)
        /// </summary>
        Range,
        
        /// <summary>
        /// 접속자 주변
        /// </summary>
        AroundUser
    }
}
