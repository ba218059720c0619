/*
 * Tech tree that unlocks nodes. Releasing a node marks every node in its unlocksTechID list
 * unlocked and returns their IDs, and a node's research costs come back as a new list. LoadDTO
 * copies the saved unlocked and researched flags onto the runtime nodes, then UpdateUnlocked takes
 * the title and description from the initial data and unlocks the targets of every researched
 * node.
 */
using System.Collections.Generic;
using TALNENIX.Common;

namespace TALNENIX.Model
{
    public class UnlockTree :TALNENIXTechTree
    {
        public virtual List<string> ReleaseValidToUnlockNodes(string unlockNodeID)
        {
            var releasedNodeIds = new List<string>();
            var node = GetTechNode(unlockNodeID);

            foreach (var toUnlockTechId in node.unlocksTechID)
            {
                var toUnlockTreeNode = GetUnlockTreeNode(toUnlockTechId);
                // The flag is set without checking its earlier value, so a target that was already
                // unlocked still appears in the returned list.
                toUnlockTreeNode.unlocked = true;
                releasedNodeIds.Add(toUnlockTechId);
            }
            return releasedNodeIds;
        }

        public virtual List<TALNENIXTechTreeResearchCost> GetCostsToUnlock(string unlockNodeID)
        {
            var talnenixTechTreeNode = GetTechNode(unlockNodeID);
            // A fresh list, so adding to or removing from it leaves the node's researchCosts list
            // unchanged.
            var costs = new List<TALNENIXTechTreeResearchCost>();
            
            for (var i = 0; i < talnenixTechTreeNode.researchCosts.Count; i++)
            {
                costs.Add(talnenixTechTreeNode.researchCosts[i]);
            }
            return costs;
        }
    
        public virtual TALNENIXTechTreeNode GetUnlockTreeNode(string unlockNodeID)
        {
            return GetTechNode(unlockNodeID);
        }
        
        public virtual void LoadDTO(UnlockTreeDTO dto)
        {
            foreach (var nodeDTO in dto.Nodes)
            {
                var tn = GetTechNode(nodeDTO.Id);
                // Saved nodes whose IDs are not found in this tree are skipped.
                if (tn == null) continue;

                // 런타임 인스턴스에 직접 상태 주입
                tn.unlocked = nodeDTO.Unlocked;
                tn.researched = nodeDTO.Researched;
            }

            // Runs after every saved flag has been applied. Example: if A is researched and
            // unlocks B but B was saved as locked, B ends up unlocked.
            UpdateUnlocked();
        }

        private void UpdateUnlocked()
        {
            var initial = GetInitialDataObject() as UnlockTree; 
            
            title = initial.title;
            description = initial.description;

            foreach (var t in techtreeNodes)
            {
                if (!t.researched)
                {
                    continue;
                }

                foreach (var techID in t.unlocksTechID)
                {
                    var node = GetTechNode(techID);
                    if (node == null) continue;
                    // Targets missing from the tree are skipped.
                    node.unlocked = true; // 런타임 인스턴스만 변경(원본 SO 오염 금지)
                }
            }
        }
    }
}
