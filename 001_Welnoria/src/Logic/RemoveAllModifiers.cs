/*
 * Graph node that calls RemoveAllModifiers on a stats value, then calls ExecuteNextNode with index
 * 0.
 */
using Welnoria;
using Welnoria.Stats;

namespace Welnoria.Logic
{
    public class RemoveAllModifiers : NodeData
    {
        public StatsValue value;

        public override void ExecuteNode()
        {
            value.RemoveAllModifiers();
            ExecuteNextNode(index: 0);
        }
    }
}
