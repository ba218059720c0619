/*
 * Answers whether clearing a stage would be a first clear by reading the stage node's cleared flag
 * from the runtime copy of its dungeon tree.
 */
using TALNENIX.Model;
using Welnoria;
using UnityEngine;

namespace UI
{
    public class WduStageChecker : MonoBehaviour
    {
        public DataLibrary dataLibrary;

        public virtual bool CheckIsClearFirstTime(string treeId, string stageId)
        {
            // Looks up the tree by guid, reads cleared from its runtimeClone and not the initial
            // object, and returns true only while the stage is uncleared.
            if (
                ((dataLibrary.GetInitialDataObjectByGuid(treeId, typeof(DungeonTree)) as DungeonTree)
                    .runtimeClone as DungeonTree).GetStageNode(stageId).cleared == false)
            {
                return true;
            }

            return false;
        }

        public virtual bool CheckIsClearFirstTime(int chapter, int stage)
        {
            // Builds the tree title and stage ID from the numbers, e.g. chapter 3 and stage 5 give
            // "Chapter3" and "3-5". The title lookup supplies the guid for the other overload.
            var treeId = $"Chapter{chapter}";
            var stageId = $"{chapter}-{stage}";
            var tree = dataLibrary.GetInitialDataObjectByTitle(treeId, typeof(DungeonTree)) as DungeonTree;
            return CheckIsClearFirstTime(tree.initialGuid, stageId);
        }
    }
}
