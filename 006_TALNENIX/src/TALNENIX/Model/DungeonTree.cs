/*
 * Holds one chapter's stage nodes. CloneToRuntimeLibrary builds a runtime clone with its own
 * StageNode copies. UnlockStageNode changes only such a clone and records new unlocks in local
 * storage, and LoadDTO merges saved unlock and clear flags into the nodes.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria;
using Dradaria;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Model
{
    public class DungeonTree : DataObject
    {
        public int ChapterNumber;
        public StageNode GetStageNode(string stageID)
        {
            foreach (StageNode node in stageNodes)
            {
                if (node.stageID == stageID) return node;
            }

            return null;
        }

        public virtual bool CheckCanPlayChapter()
        {
            // Looks up the runtime tree through the library by initialGuid, so the answer reflects
            // runtime unlock state even when called on the asset.
            var prev = (relatedLibraryObject.GetRuntimeDataObjectByInitialGuid(initialGuid) as DungeonTree);
            var list = prev.stageNodes;
            // True when any node is enterable; the ordering only decides which enterable node is
            // picked, not whether one exists.
            StageNode lastStageNode = list.OrderBy(x => x.StageNumber).FirstOrDefault(x => x.IsEnterable);
            return lastStageNode != null;
        }

        public void UnlockStageNode(string stageNodeId)
        {
            // Calls on the asset itself do nothing, so the asset's nodes keep their authored
            // unlock flags.
            if (isRuntimeInstance)
            {
                var stageNode = GetStageNode(stageNodeId);
                if (stageNode != null)
                {
                    if (stageNode.CheckRequiredConditions())
                    {
                        stageNode.SetUnlocked(true);

                        var chapterUnlockList = TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.STAGE_CHAPTER_UNLOCK_LIST, new List<string>());
                        D.Log($"current chapterUnlockList: {JsonConvert.SerializeObject(chapterUnlockList)}");
                        // The id is appended and the alarm key is set to this tree's guid only the
                        // first time, so repeated unlocks of the same node don't raise the alarm
                        // again.
                        if (!chapterUnlockList.Contains(stageNodeId))
                        {
                            chapterUnlockList.Add(stageNodeId);
                            TALNENIXSaveLoadManager.Instance.LocalStorage.Set(LocalSaveKey.STAGE_CHAPTER_UNLOCK_LIST, chapterUnlockList);
                            TALNENIXSaveLoadManager.Instance.LocalStorage.Set(LocalSaveKey.CHAPTER_UNLOCK_ALARM, guid);
                        }
                    }
                    else
                    {
                        D.Log($"StageNode {stageNodeId} unlock 조건이 만족되지 않았습니다.");
                    }
                }
            }
        }

        public override void CloneToRuntimeLibrary(GameObject _ownerGameObject = null)
        {
            if (relatedLibraryObject != null)
            {
                if (!relatedLibraryObject.IsRuntimeSerialization(GetType().Name))
                    return;

                if (!isRuntimeInstance)
                {
                    var clone = relatedLibraryObject.CloneDataObjectToRuntime(this, _ownerGameObject) as DungeonTree;

                    // Fresh StageNode copies keep the clone's unlock and clear changes from
                    // touching the asset's node objects.
                    clone.stageNodes = new List<StageNode>();
                    foreach (var node in stageNodes)
                    {
                        clone.stageNodes.Add(new StageNode(node));
                    }
                }
            }
        }

        public virtual void LoadDTO(DungeonTreeDTO dto)
        {
            // Nodes are sorted by StageNumber before saved data is applied; DTO entries with no
            // matching id are ignored.
            stageNodes = stageNodes.OrderBy(GetStage).ToList();
            foreach (var data in dto.Nodes)
            {
                var stageNode = GetStageNode(data.Id);
                if (stageNode != null)
                {
                    var refNode = (GetInitialDataObject() as DungeonTree).GetStageNode(data.Id);
                    // A node unlocked on the initial asset stays unlocked even if the save says
                    // otherwise, since the two flags are ORed.
                    stageNode.SetUnlocked(data.Unlocked || refNode.Unlocked);
                    stageNode.cleared = data.Researched;
                }
            }
        }

        private int GetStage(StageNode stageNode)
        {
            return stageNode.StageNumber;
        }

        public Rect nodeCanvasRect = new Rect(0, 0, 500, 500);
        public List<StageNode> stageNodes = new List<StageNode>();
    }
}
