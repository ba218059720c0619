/*
 * A tech tree for contracts. Its runtime clone gets node objects of its own. ContractNode marks a
 * node researched, spawns the matching building and raises ContractEvent. LoadDTO merges saved
 * node flags into this tree, and any flag already true on the original asset stays true.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria;
using MoreMountains.Tools;

namespace TALNENIX.Model
{
    public class ContractTree : TALNENIXTechTree
    {
        /// <summary>
        /// Does not call the base method. Nothing happens without a library or when this type is
        /// not runtime-serialized, and only a non-runtime instance is cloned.
        /// </summary>
        public override void CloneToRuntimeLibrary(UnityEngine.GameObject _ownerGameObject = null)
        {
            if (this.relatedLibraryObject != null)
            {
                if (!this.relatedLibraryObject.IsRuntimeSerialization(this.GetType().Name))
                {
                    return;
                }


                if (isRuntimeInstance == false)
                {
                    var clonedTree =
                        this.relatedLibraryObject.CloneDataObjectToRuntime(this, _ownerGameObject) as
                            ContractTree;

                    // New node objects made with the copy constructor mean that changing
                    // researched or unlocked on the clone leaves this tree's nodes unchanged.
                    clonedTree.techtreeNodes = new System.Collections.Generic.List<TALNENIXTechTreeNode>();
                    foreach (var node in techtreeNodes)
                    {
                        clonedTree.techtreeNodes.Add(new TALNENIXTechTreeNode(node));
                    }
                }
            }
        }

        /// <summary>
        /// An unknown id does nothing. No cost is checked or taken here. The building is spawned
        /// before listeners hear OnContract.
        /// </summary>
        public virtual void ContractNode(string contractNodeID)
        {
            var techtreeNode = GetTechNode(contractNodeID);
            if (techtreeNode != null)
            {
                techtreeNode.researched = true;

                string buildedBuildingId = BuildingManager.Instance.GetContractBuildingId(contractNodeID);
                BuildingManager.Instance.SpawnBuilding(new RequestSpawnBuilding() { InitialIdToSpawn = buildedBuildingId});
                
                ContractEvent.Trigger(ContractEventTypes.OnContract, this, contractNodeID);
            }
        }

        /// <summary>
        /// The original tree is looked up by dto.Id, which is an initialGuid; if it is missing,
        /// every node is skipped. Each flag ends up as original OR saved. For example, original
        /// unlocked true with saved false stays true, and original false with saved true becomes
        /// true.
        /// </summary>
        public virtual void LoadDTO(ContractTreeDTO dto)
        {
            var orginalTree =
                relatedLibraryObject.GetInitialDataObjectByGuid(dto.Id) as ContractTree;

            foreach (var nodeDTO in dto.Nodes)
            {
                if (orginalTree == null) continue;
                var orginalNode = orginalTree.GetTechNode(nodeDTO.Id);
                if (orginalNode == null) continue;
                var currentNode = GetTechNode(nodeDTO.Id);
                if (currentNode == null) continue;
                
                currentNode.unlocked = orginalNode.unlocked;
                currentNode.researched = orginalNode.researched;

                if (orginalNode.unlocked == false)
                {
                    currentNode.unlocked = nodeDTO.Unlocked;
                }

                if (orginalNode.researched == false)
                {
                    currentNode.researched = nodeDTO.Researched;
                }
            }
        }
    }
}
