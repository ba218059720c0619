/*
 * Holds which leaderboard rows to ask for; the constructors pair Range with OffSet and Limit and
 * AroundUser with CenterToEdgeLimit. Each constructor chains to the parameterless one first, so
 * CenterToEdgeLimit is 1 unless set; (10, 20) gives Range, OffSet 10, Limit 20, CenterToEdgeLimit
 * 1.
 */
namespace TALNENIX.Common
{
    public class LeaderboardRankingRange
    {
        public LeaderboardRankingRangeType Type { get; set; }
        public int OffSet { get; set; }
        public int Limit { get; set; }
        public int CenterToEdgeLimit { get; set; }

        public LeaderboardRankingRange()
        {
            Type = LeaderboardRankingRangeType.AroundUser;
            CenterToEdgeLimit = 1;
        }
        
        public LeaderboardRankingRange(LeaderboardRankingRangeType type) : this()
        {
            Type = type;
        }

        public LeaderboardRankingRange(int offSet, int limit) : this(LeaderboardRankingRangeType.Range)
        {
            OffSet = offSet;
            Limit = limit;
        }
        
        /// <summary>
        /// A single int picks this overload, so (5) means AroundUser with CenterToEdgeLimit 5, not
        /// a Range.
        /// </summary>
        public LeaderboardRankingRange(int centerToEdgeLimit) : this(LeaderboardRankingRangeType.AroundUser)
        {
            CenterToEdgeLimit = centerToEdgeLimit;
        }
    }
}
