/*
 * Graph node that passes a fixed XP amount to the progression's AddXP, then calls ExecuteNextNode
 * with index 0.
 */
using Welnoria;
using Welnoria.Stats;

namespace Welnoria.Logic
{
    public class AddXP : NodeData
    {
        public StatsProgression progression;
        public int xpPoints;

        public override void ExecuteNode()
        {
            progression.AddXP(xpPoints);
            ExecuteNextNode(index: 0);
        }
    }
}
