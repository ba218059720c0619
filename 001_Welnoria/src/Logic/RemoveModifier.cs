/*
 * Graph node that passes its modifier to the stats value's RemoveModifier, then calls
 * ExecuteNextNode with index 0.
 */
using Welnoria;
using Welnoria.Stats;

namespace Welnoria.Logic
{
    public class RemoveModifier : NodeData
    {
        public StatsModifier modifier;
        public StatsValue value;

        public override void ExecuteNode()
        {
            value.RemoveModifier(modifier);
            ExecuteNextNode(index: 0);
        }
    }
}
