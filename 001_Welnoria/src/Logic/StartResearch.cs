/*
 * Graph node that asks the techtree manager to research a node, named by the techtree's title and
 * a node ID, then calls ExecuteNextNode with index 0.
 */
using Welnoria;
using Welnoria.Techtree;

namespace Welnoria.Logic
{
    public class StartResearch : NodeData
    {
        public TechtreeManager techtreeManager;
        public Techtree.Techtree techtree;
        public string nodeID;

        public override void ExecuteNode()
        {
            techtreeManager.ResearchTechInTechtree(typeof(Techtree.Techtree), techtree.title, nodeID);
            ExecuteNextNode(index: 0);
        }
    }
}
