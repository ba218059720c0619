namespace TALNENIX.Common
{
    /// <summary>
    /// 리더보드 종류
    /// </summary>
    public enum LeaderboardType
    {
        /// <summary>
        /// 무한 던전 리더보드
        /// </summary>
        InfinityDungeon = 0
    }
}
