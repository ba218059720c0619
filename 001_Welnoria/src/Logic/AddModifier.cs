/*
 * Graph node that passes its modifier to the stats value's AddModifier, then calls ExecuteNextNode
 * with index 0.
 */
using Welnoria;
using Welnoria.Stats;

namespace Welnoria.Logic
{
    public class AddModifier : NodeData
    {
        public StatsModifier modifier;
        public StatsValue value;

        public override void ExecuteNode()
        {
            value.AddModifier(modifier);
            ExecuteNextNode(index: 0);
        }
    }
}
