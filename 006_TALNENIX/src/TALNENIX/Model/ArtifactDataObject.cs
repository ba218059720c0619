/*
 * Models an artifact item that can be enhanced to raise its level, linked to an equipment slot,
 * detached for a resource cost and shredded for a reward, plus a static event channel that
 * broadcasts those changes. Mutating methods act only on runtime instances and return early or
 * warn otherwise. For runtime instances, costs and rewards come from the initial data object's
 * action meta, and paying a cost lowers the value on the resource's runtimeClone, never below
 * zero. Equipped state is a non-empty combinedEquipmentGuid plus slotIndex, with an empty guid and
 * -1 meaning unequipped.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Techtree;
using Dradaria;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Serialization;

namespace TALNENIX.Model
{
    /// <summary>
    /// Process-wide event hub for artifact changes. RuntimeInitialization clears the handler list
    /// at subsystem registration, so handlers from an earlier play session do not keep firing when
    /// Unity reuses static state.
    /// </summary>
    public struct ArtifactEvent
    {
        public delegate void Delegate(ArtifactEventTypes eventType, ArtifactData newArtifact, ArtifactData oldArtifact);
        static event Delegate OnEvent;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void RuntimeInitialization()
        {
            OnEvent = default;
        }

        public static void Register(Delegate callback) { OnEvent += callback; }
        public static void Unregister(Delegate callback) { OnEvent -= callback; }
        /// <summary>
        /// Does nothing when no handler is registered; every call in this file leaves oldArtifact
        /// as null.
        /// </summary>
        public static void Trigger(ArtifactEventTypes eventType, ArtifactData newArtifact, ArtifactData oldArtifact = null)
        {
            OnEvent?.Invoke(eventType, newArtifact, oldArtifact);
        }
    }
    
    public class ArtifactData: DataObject, IInventoryItemData
    {
        public LocalizedString Title;
        public LocalizedString Desc;
        public string combinedEquipmentGuid="";
        public int slotIndex = -1;
        
        /// <summary>
        /// Starts true. The public isNew setter raises an event on change, while loading writes
        /// this field directly, so restoring data raises no event.
        /// </summary>
        private bool _isNew = true;
        public RarityType rarity;
        [Min(1)]
        public int level = 1;
        [SerializeField] private ArtifactLevelData levelData = new ArtifactLevelData();
        public StatMeta baseStatMeta = new StatMeta();
        public ArtifactEventActionMeta actionMeta = new ArtifactEventActionMeta();

        /// <summary>
        /// Looked up in the library on each access; null when the guid does not resolve to an
        /// EquipmentData.
        /// </summary>
        public EquipmentData CombinedEquipment => relatedLibraryObject.GetRuntimeDataObjectByGuid(combinedEquipmentGuid) as EquipmentData;
        public bool isNew
        {
            get => _isNew;
            // Rejected with a warning on non-runtime data. The event fires only when the value
            // actually changes, so setting false twice raises it once.
            set
            {
                if (!isRuntimeInstance)
                {
                    D.Warn("Use Runtime Data");
                    return;
                }

                if (_isNew != value)
                {
                    _isNew = value;
                    ArtifactEvent.Trigger(ArtifactEventTypes.NewStatusChanged, this);
                }
            }
        }

        public RarityType Rarity => rarity;
        
        public string InitialGuid => initialGuid;
        public string Guid => guid;

        public ArtifactLevelData LevelData => levelData;
        public int GetMaxLevel()
        {
            return levelData.maxLevel;
        }
        public ArtifactEventActionMeta ActionMeta
        {
            // A runtime instance overwrites its own actionMeta with the initial object's on every
            // read. Cost data therefore always follows the asset, and any change made on the
            // runtime copy is dropped.
            get
            {
                if (isRuntimeInstance)
                {
                    var data = GetInitialDataObject() as ArtifactData;
                    actionMeta = data.actionMeta;
                }
                    
                return actionMeta;
            }
        }
        public AnimationCurve LevelBoostCurve => LevelData.levelBoostCurve;

        public bool IsMaxLevel()
        {
            if (!isRuntimeInstance)
            {
                D.Warn("Use Runtime Data");
                return false;
            }
            // Reaching or passing the maximum counts: level 5 with maxLevel 5 is max, so enhancing
            // stops there.
            if (level >= GetMaxLevel())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each missing link (meta, requirement or resource) gives (null, 0), and a non-positive
        /// baseValue gives the resource with cost 0. Otherwise the float is truncated toward zero,
        /// so a baseValue of 2.9 costs 2.
        /// </summary>
        public (TechtreeResources, int) GetDetachCost()
        {
            var actionMeta = ActionMeta;
            if (actionMeta == null)
            {
                return (null, 0);
            }
            
            var data = actionMeta.detachRequire;
            if (data == null)
            {
                return (null, 0);
            }

            if (data.resource == null)
            {
                return (null, 0);
            }
            if (data.baseValue <= 0)
            {
                return (data.resource, 0);
            }
            float value = data.baseValue;
            
            return (data.resource, (int)value);
        }
        
        public (TechtreeResources, int) GetEnhanceCost()
        {
            var meta = ActionMeta.enhanceRequire;

            float value = meta.baseValue;
            return (meta.resource, (int)value);
        }

        public (TechtreeResources, int) GetEnhanceCost(RarityType rarity)
        {
            var meta = ActionMeta.enhanceRequire;
            
            float value = meta.baseValue;
        
            return (meta.resource, (int)value);
        }

        /// <summary>
        /// Returns one entry per requested enhancement, each holding the single-step cost, so three
        /// enhancements at 50 of one resource give three (resource, 50) entries. Entries without a
        /// resource are left out, and a count of zero or less gives an empty list.
        /// </summary>
        public List<(TechtreeResources, int)> GetEnhanceCosts(RarityType rarity, int enhanceCount)
        {
            var list = new List<(TechtreeResources, int)>();
            for (int i = 0; i < enhanceCount; i++)
            {
                (TechtreeResources, int) item = GetEnhanceCost();
                if (item.Item1 == null)
                {
                    continue;
                }
                list.Add(item);
            }
            return list;
        }
        
        /// <summary>
        /// Pays one enhancement without checking affordability, so callers check CheckCanEnhance
        /// first. Nothing is taken when the cost has no resource or is not positive.
        /// </summary>
        protected virtual void ConsumeCostForEnhance()
        {
            var raw = GetEnhanceCost();
            if (raw.Item1 == null)
            {
                return;
            }
            
            if (raw.Item2 <= 0)
                return;

            var cost = raw.Item1.runtimeClone as TechtreeResources;
            // Clamped at zero: a value of 30 with a cost of 50 leaves 0.
            cost.value = Mathf.Max(0, cost.value - raw.Item2);
        }

        /// <summary>
        /// Uses the same guards and truncation as GetDetachCost, taking nothing whenever that
        /// method would report a zero cost.
        /// </summary>
        protected virtual void ConsumeCostForDetach()
        {
            var actionMeta = ActionMeta;
            if (actionMeta == null)
            {
                return;
            }
            
            var data = actionMeta.detachRequire;
            if (data == null)
            {
                return;
            }

            if (data.resource == null)
            {
                return;
            }
            if (data.baseValue <= 0)
            {
                return;
            }
            int value = (int)data.baseValue;
            
            var cost = data.resource.runtimeClone as TechtreeResources;
            cost.value = Mathf.Max(0, cost.value - value);
        }
        
        
        /// <summary>
        /// Refuses non-runtime, max-level or equipped artifacts, then checks the combined cost of
        /// enhanceCount steps. Costs are grouped by the resource's initialGuid and summed, so two
        /// steps at 50 each need at least 100 in that resource's runtimeClone.
        /// </summary>
        public virtual bool CheckCanEnhance(RarityType rarity, int enhanceCount = 1)
        {
            if (!isRuntimeInstance)
            {
                D.Warn("Use Runtime Data");
                return false;
            }
            
            if (IsMaxLevel()) return false;

            if (IsEquipped()) return false;

            var costs = GetEnhanceCosts(rarity, enhanceCount);
            // 중복된 리소스 그룹화
            var grouped = costs.GroupBy(x => x.Item1.initialGuid);

            foreach (var group in grouped)
            {
                string guid = group.Key;
                if (guid == null)
                {
                    continue;
                }

                var channelData = group.FirstOrDefault();
                if (channelData.Item1 == null)
                {
                    continue;
                }

                // Compared against the same runtimeClone that ConsumeCostForEnhance lowers.
                var resource = channelData.Item1.runtimeClone as TechtreeResources;

                // 그룹된 delta 합계
                int totalCost = group.Sum(x => x.Item2);

                // 합계로 한 번만 리소스 체크
                if (resource.value < totalCost) return false;
            }
            return true;
        }

        public int GetLevel()
        {
            return level;
        }

        public RarityType GetRarity()
        {
            return rarity;
        }

        public bool IsNewItem()
        {
            return isNew;
        }
        public string GetGuid()
        {
            return guid;
        }

        public string GetInitialGuid()
        {
            return initialGuid;
        }

        public bool IsEquipped()
        {
            return !string.IsNullOrEmpty(combinedEquipmentGuid);
        }

        public virtual Sprite GetEquipIcon()
        {
            // A runtime instance without an icon takes it once from the initial data object and
            // keeps it in icon for later calls.
            if (isRuntimeInstance)
            {
                if (icon == null)
                {
                    var data = GetInitialDataObject() as ArtifactData;
                    icon = data.GetEquipIcon();
                }
            }

            return icon;
        }
        public string GetTitleText()
        {
            // Prefers the localized title and falls back to the plain title string when none is
            // set.
            if (Title.IsEmpty == false)
                return Title.GetLocalizedString();

            return title;
        }

        public float GetLevelBoost(int levelValue)
        {
            // The level is used directly as the curve's x value, so level 3 returns the curve
            // value at 3.
            return LevelBoostCurve.Evaluate(levelValue);
        }
        public virtual float GetLevelBoost()
        {
            return GetLevelBoost(level);
        }
        
        // 강화
        public virtual bool Enhance()
        {
            if (!isRuntimeInstance)
            {
                D.Warn("Use Runtime Data");
                return false;
            }
            
            // Enhance does not run CheckCanEnhance itself; it pays the cost and raises the level
            // unconditionally. The modifier is re-raised only while the linked equipment resolves,
            // and the Enhance event fires after the level change, so listeners see the new level.
            ConsumeCostForEnhance();
            level++;
                
            if (CombinedEquipment != null)
            {
                ApplyModifier();
            }
            
            ArtifactEvent.Trigger(ArtifactEventTypes.Enhance, this);
            
            return true;
        }

        // 장착
        public virtual bool Equip(EquipmentData equipment, int slotIndex)
        {
            if (!isRuntimeInstance)
            {
                return false;
            }
            // Any previous link is replaced without detaching it or raising RemoveModifier. The
            // modifier event fires only when the target equipment reports itself equipped.
            this.combinedEquipmentGuid = equipment.GetGuid();
            this.slotIndex = slotIndex;
            
            if (equipment.IsEquipped())
            {
                ApplyModifier();
            }

            return true;
        }
        
        // 능력 적용
        public void ApplyModifier()
        {
            if (!isRuntimeInstance)
            {
                return;
            }
            
            // Only broadcasts the event; applying the artifact's effect is up to the registered
            // handlers.
            ArtifactEvent.Trigger(ArtifactEventTypes.ApplyModifier, this);
        }
        
        // 능력 적용 취소
        public void RemoveModifier()
        {
            if (!isRuntimeInstance)
            {
                return;
            }
            
            ArtifactEvent.Trigger(ArtifactEventTypes.RemoveModifier, this);
        }
        
        // 장착해제
        public virtual bool Detach()
        {
            if (!isRuntimeInstance)
            {
                return false;
            }
            if (!CanDetach())
            {
                return false;
            }
            
            // The cost is paid only after CanDetach passes. The link is cleared before
            // RemoveModifier fires, so handlers already see the artifact as unequipped.
            ConsumeCostForDetach();
            
            this.combinedEquipmentGuid = "";
            this.slotIndex = -1;
            
            RemoveModifier();
            
            return true;
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeArtifactData(this);
        }

        public override void SetSerializedData(object _data)
        {
            // Restores only isNew and rarity from the snapshot; level, slot and equipment guid are
            // set through LoadFromDTO.
            var data = _data as RuntimeArtifactData;
            this._isNew = data.isNew;
            this.rarity = data.rarity;
        }

        public virtual void LoadFromDTO(ArtifactDTO dto)
        {
            var initData = GetInitialDataObject() as ArtifactData;
            LoadFromDTO(dto, initData);
        }

        public virtual void LoadFromDTO(ArtifactDTO dto, ArtifactData initData)
        {
            // Static content and rarity come from the initial data, and per-instance state comes
            // from the DTO.
            SetInitData(initData);
            Title = initData.Title;
            Desc = initData.Desc;
            baseStatMeta = initData.baseStatMeta;
            this._isNew = dto.IsNew;
            this.rarity = initData.rarity;
            this.level = dto.Level;
            // A stored level below 1 is raised to 1, matching the Min(1) limit on the field: a DTO
            // level of 0 loads as 1.
            if (this.level < 1)
                this.level = 1;
            this.slotIndex = dto.SlotIndex;
            this.combinedEquipmentGuid = dto.CombinedEquipmentGuid;
        }
        
        public (TechtreeResources, int) GetShredReward(RarityType rarity)
        {
            var meta = ActionMeta.shredReward;
            float value = meta.baseValue;
            
            return (meta.resource, (int)value);
        }
        
        public bool CanShred()
        {
            if (!isRuntimeInstance)
            {
                return false;
            }
            
            if(IsEquipped())
                return false;

            return true;
        }
        
        /// <summary>
        /// Only an equipped runtime artifact can be detached. With no meta, requirement or
        /// resource, detaching is free and allowed. Otherwise the truncated baseValue must not
        /// exceed the resource value, so a cost of 10.7 needs at least 10.
        /// </summary>
        public virtual bool CanDetach()
        {
            if (!isRuntimeInstance)
            {
                return false;
            }
            if(!IsEquipped())
                return false;

            var actionMeta = ActionMeta;
            if (actionMeta == null)
            {
                return true;
            }
            
            var data = actionMeta.detachRequire;
            if (data == null)
            {
                return true;
            }

            if (data.resource == null)
            {
                return true;
            }
            
            float value = data.baseValue;
            var cost = data.resource.runtimeClone as TechtreeResources;

            int newIntValue = (int)value;
            
            if(cost.value < newIntValue)
                return false;

            return true;
        }
        
        public virtual bool CanMixWith(IInventoryItemData other)
        {
            return false;
        }

        public virtual bool CanStartMix()
        {
            return false;
        }

        public override void Selected()
        {
            RefreshLevelData();
        }

        public void RefreshLevelData()
        {
            // Level data is auto-filled only on the asset, never on runtime instances.
            if (isRuntimeInstance)
            {
                return;
            }
            
            if (LevelData != null)
            {
                LevelData.AutoFill();
            }
        }
    }

    public class RuntimeArtifactData : SerializableDataObject
    {
        public bool isNew;// 뉴 데이터 인지
        public RarityType rarity;// 레어리티
        public int level;// 레벨
        public int slotIndex;
        public string combinedEquipmentGuid;

        public RuntimeArtifactData(ArtifactData _value)
        {
            this.isNew = _value.isNew;
            this.rarity = _value.rarity;
            this.level = _value.level;
            this.slotIndex = _value.slotIndex;
            this.combinedEquipmentGuid = _value.combinedEquipmentGuid;
        }
    }
    
    [System.Serializable]
    public class ArtifactEventActionMeta
    {
        public EnhanceRequire enhanceRequire;
        public ShredReward shredReward;
        public DetachRequire detachRequire;
    }
}
