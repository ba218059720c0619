/*
 * Graph node that passes a fixed point count to the achievement's AddPoints, then calls
 * ExecuteNextNode with index 0.
 */
using Welnoria;
using Welnoria.Stats;

namespace Welnoria.Logic
{
    public class AddAchievementPoints : NodeData
    {
        public StatsAchievement achievement;
        public int points;

        public override void ExecuteNode()
        {
            achievement.AddPoints(points);
            ExecuteNextNode(index: 0);
        }
    }
}
