/*
 * A data object holding a list of tech nodes, with lookups by techID. Cost checks and cost
 * spending look up each cost's resource by guid in the library and act on that resource's runtime
 * clone. ConsumeCost subtracts without checking the balance, so it relies on CheckCost having
 * passed first; otherwise values can drop below zero.
 */
using System.Collections.Generic;
using System.Linq;
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Techtree;
using UnityEngine;


namespace TALNENIX.Model
{
    public class TALNENIXTechTree : DataObject
    {
        public List<TALNENIXTechTreeNode> techtreeNodes = new List<TALNENIXTechTreeNode>();
        /// <summary>
        /// The node canvas starts as a 500 by 500 rect at the origin.
        /// </summary>
        public Rect nodeCanvasRect = new Rect(0, 0, 500, 500);


        public bool researchInProgress = false;


        /// <summary>
        /// base.CloneToRuntimeLibrary runs only when a library exists, this type is
        /// runtime-serialized, and this object is not already a runtime instance.
        /// </summary>
        public override void CloneToRuntimeLibrary(GameObject _ownerGameObject = null)
        {
            if (relatedLibraryObject != null)
            {
                if (!relatedLibraryObject.IsRuntimeSerialization(this.GetType().Name))
                {
                    return;
                }


                if (isRuntimeInstance == false)
                {
                    base.CloneToRuntimeLibrary(_ownerGameObject);
                }
            }
        }

        public List<string> GetUnlockedNodeIDs()
        {
            // Uses the node's unlocked getter, so a node hidden by its visibility clone is left
            // out until it is researched.
            return techtreeNodes.Where(x => x.unlocked).Select(x => x.techID).ToList();
        }

        public TALNENIXTechTreeNode GetTechNode(string techNodeID)
        {
            // Returns the first node with that id, or null if there is none. Every query and cost
            // method below builds on this lookup.
            return techtreeNodes.Find(x => x.techID == techNodeID);
        }

        public virtual bool IsResearched(string techNodeID)
        {
            // An unknown id counts as not researched rather than throwing.
            TALNENIXTechTreeNode techtreeNode = GetTechNode(techNodeID);
            return techtreeNode != null && techtreeNode.researched;
        }

        public virtual bool IsUnlocked(string techNodeID)
        {
            TALNENIXTechTreeNode techtreeNode = GetTechNode(techNodeID);
            return techtreeNode != null && techtreeNode.unlocked;
        }

        /// <summary>
        /// For example, a cost of 5 against a resource valued 3 returns false. A missing runtime
        /// clone also returns false, and a node with no costs returns true.
        /// </summary>
        public virtual bool CheckCost(string techNodeID)
        {
            TALNENIXTechTreeNode techtreeNode = GetTechNode(techNodeID);
            if (techtreeNode == null) return false;


            foreach (var cost in techtreeNode.researchCosts)
            {
                var playerResouceData = relatedLibraryObject.GetInitialDataObjectByGuid(cost.techtreeResource.guid)
                        .runtimeClone as
                    TechtreeResources;
                if (playerResouceData == null || playerResouceData.value < cost.costs)
                {
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        /// Returns false only for an unknown node. A resource without a runtime clone is skipped,
        /// and the result is still true. For example, a value of 10 with a cost of 4 becomes 6.
        /// </summary>
        public virtual bool ConsumeCost(string techNodeID)
        {
            TALNENIXTechTreeNode techtreeNode = GetTechNode(techNodeID);
            if (techtreeNode == null) return false;


            foreach (var cost in techtreeNode.researchCosts)
            {
                var data = relatedLibraryObject.GetInitialDataObjectByGuid(cost.techtreeResource.guid)
                    .runtimeClone as TechtreeResources;
                if (data != null)
                {
                    data.value -= cost.costs;
                }
            }

            return true;
        }
    }
}
