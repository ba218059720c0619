/*
 * NPC definition asset and its saved form. ShouldBatch reports whether an NPC counts as batched:
 * the stored isBatched flag, further limited on a runtime instance by whether its contract node is
 * researched in the runtime clone of its contract tree. GetSerializedData and SetSerializedData
 * move the flag through RuntimeNpcData. LoadDTO restores it from a DTO, where an asset that is
 * already batched wins over the DTO.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using Welnoria;
using Welnoria.Attributes;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

namespace TALNENIX.Model
{
    public class NpcData: DataObject
    {
        [WelnoriaSerialize] public bool isBatched = false;
        public LocalizedString npcTitle;
        public LocalizedString npcDesc;

        public LocalizedString npcAbility;
        public bool needContract;

        public ContractTree contractTree;
        public string contractNodeID = "-1";

        public List<StatMeta> statMetas = new ();
        public Vector2 position;

        public GameObject prefab;
                
        /// <summary>
        /// On the asset only isBatched matters; on a runtime instance the flag is ANDed with
        /// IsContracted, so a true flag with an unresearched contract node gives false.
        /// </summary>
        public bool ShouldBatch
        {
            get
            {
                var canBatch = isBatched;
                if (isRuntimeInstance)
                {
                    canBatch &= IsContracted;
                }
                
                return canBatch;
            }
        }
        
        private bool IsContracted
        {
            get
            {
                // NPCs that need no contract pass at once, whatever the tree holds.
                if (needContract == false)
                {
                    return true;
                }

                // A required contract with no tree assigned counts as not contracted.
                if (contractTree == null)
                {
                    return false;
                }

                // Reads the node from the tree's runtime clone, so research progress comes from
                // runtime state and not from the asset.
                return (contractTree.runtimeClone as ContractTree).GetTechNode(contractNodeID).researched;
            }
        }
        
        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeNpcData(this);
        }

        public override void SetSerializedData(object _data)
        {
            var data = _data as RuntimeNpcData;
            // Only isBatched is restored; the contract fields that RuntimeNpcData writes are not
            // read back here.
            isBatched = data.isBatched;
        }

        public virtual void LoadDTO(NPC_DTO dto)
        {
            // Finds the initial asset by the DTO's id; an unknown id returns early and leaves
            // isBatched unchanged.
            var targetNpcSO = relatedLibraryObject.GetInitialDataObjectByGuid(dto.Id) as NpcData;
            if (targetNpcSO == null)
            {
                return;
            }

            // SO에 소환 가능 상태로 초기화 되어 있으면 DTO의 설정을 무시함
            isBatched = targetNpcSO.isBatched;
            // The net result is asset OR DTO: false and false give false, false and true give
            // true, and a true asset stays true whatever the DTO holds.
            if (targetNpcSO.isBatched == false)
            {
                isBatched = dto.IsBatched;
            }
        }
    }

    public class RuntimeNpcData : SerializableDataObject
    {
        public bool isBatched;
        public string contractTree;
        public bool needContract;
        public string contractNodeID = "-1";

        public RuntimeNpcData(NpcData _value)
        {
            isBatched = _value.isBatched;
            needContract = _value.needContract;
            if (_value.contractTree)
            {
                // Stores only the tree's guid, not the tree itself; without a tree the field stays
                // null.
                contractTree = _value.contractTree.guid;
            }

            contractNodeID = _value.contractNodeID;
        }
    }
}
