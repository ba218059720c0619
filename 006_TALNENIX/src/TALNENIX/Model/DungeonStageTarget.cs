/*
 * Points at one stage by tree reference plus node id. The node is resolved from the tree's runtime
 * clone while playing or when the tree is itself a runtime instance, and from the asset otherwise.
 */
using System;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class DungeonStageTarget
    {
        [Tooltip("스테이지가 속한 DungeonTree")]
        public DungeonTree dungeonTree;
        [Tooltip("StageNode ID")]
        public string stageNodeId;
        public DungeonTree RuntimeDungeonTree => dungeonTree.runtimeClone as DungeonTree;
        public StageNode StageNode
        {
            get
            {
                if (dungeonTree == null || string.IsNullOrEmpty(stageNodeId))
                    return null;

                if (Application.isPlaying || dungeonTree.isRuntimeInstance)
                {
                    return RuntimeDungeonTree.GetStageNode(stageNodeId);
                }

                return dungeonTree.GetStageNode(stageNodeId);
            }
        }
        /// <summary>
        /// Returns 0 when no tree is set.
        /// </summary>
        public int ChapterNumber => dungeonTree?.ChapterNumber ?? 0;
        public bool CanEnter => StageNode != null && StageNode.IsEnterable;
    }
}
