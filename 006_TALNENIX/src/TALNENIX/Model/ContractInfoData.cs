/*
 * Pairs a ContractTree with one of its nodes. The two-argument constructor first runs the
 * parameterless one, which sets both to null, and then assigns them.
 */
using TALNENIX.Common;
using TALNENIX.Manager;

namespace TALNENIX.Model
{
    public class ContractInfoData
    {
        public ContractTree ContractTree { get; set; }
        public TALNENIXTechTreeNode Node { get; set; }

        public ContractInfoData()
        {
            ContractTree = null;
            Node = null;
        }

        public ContractInfoData(ContractTree contractTree, TALNENIXTechTreeNode node) : this()
        {
            this.ContractTree = contractTree;
            this.Node = node;
            var dataLibrary = TALNENIXSaveLoadManager.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
        }
    }
}
