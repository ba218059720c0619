/*
 * Equipment as a data object that exists both as an authored asset and as runtime clones. Equip,
 * detach, enhance and new-flag changes are broadcast through the static EquipmentEvent channel.
 * Most checks and mutations act only on runtime instances, which read their per-rarity tables from
 * the initial asset. Equip and Detach move the currentEquipped marker between runtime items of one
 * library, and Enhance spends a techtree resource to raise the level. Shred and mix checks look at
 * equip state, rarity and max level. Saved state leaves through RuntimeEquipmentData and returns
 * via SetSerializedData or LoadFromDTO.
 */
using MyBox;
using TALNENIX.Common;
using Welnoria;
using Welnoria.Stats;
using Welnoria.Techtree;
using UnityEngine;
using UnityEngine.Localization;
using System.Collections.Generic;
using System.Linq;
using Welnoria.Attributes;
using Dradaria;

namespace TALNENIX.Model
{
    /// <summary>
    /// Static event hub. Subscribers receive the event type, the item now in effect and, for equip
    /// and detach, the item replaced or removed.
    /// </summary>
    public struct EquipmentEvent {

        public delegate void Delegate(EquipmentEventTypes eventType, EquipmentData newEquip, EquipmentData oldEquip = null);

        static event Delegate OnEvent;

        /// <summary>
        /// Clears all subscribers at SubsystemRegistration, so handlers from a previous play
        /// session do not carry over when Unity skips domain reload.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void RuntimeInitialization() {
            OnEvent = null;
        }

        public static void Register(Delegate callback) => OnEvent += callback;
        public static void Unregister(Delegate callback) => OnEvent -= callback;

        public static void Trigger(EquipmentEventTypes eventType, EquipmentData newEquip, EquipmentData oldEquip = null) {
            OnEvent?.Invoke(eventType, newEquip, oldEquip);
        }
    }

    [System.Serializable]
    public class EnhanceRequire {
        public TechtreeResources resource;
        [Min(1)]
        public float baseValue;
    }

    [System.Serializable]
    public class ShredReward {
        public TechtreeResources resource;
        [Min(1)]
        public float baseValue;
    }

    [System.Serializable]
    public class EquipmentEventActionMeta {
        public RarityType rarity;
        public EnhanceRequire enhanceRequire;
        public ShredReward shredReward;

        /// <summary>
        /// Per-level multiplier used by GetShredReward: reward = baseValue * (1 + level *
        /// shredLevelBonus).
        /// </summary>
        public float shredLevelBonus;
    }

    public class EquipmentData : DataObject, IInventoryItemData {
    	/// <summary>
    	/// Defaults to true. SetSerializedData and LoadFromDTO write this field directly, so
    	/// loading never raises the new-status event.
    	/// </summary>
    	private bool _isNew = true;

    	public LocalizedString Title;
    	public LocalizedString Desc;

    	public EquipmentTypeTarget targetEquipID;
    	public EquipmentTypeTarget currentEquipped;
    	[Min(1)]
    	public int level = 1;

    	public bool isNew {
    		get => _isNew;
    		// Only runtime instances accept the change. NewStatusChanged fires only when the value
    		// actually flips, so assigning the same value again is silent.
    		set {
    			if(!isRuntimeInstance) {
    				D.Warn("Use Runtime Data");
    				return;
    			}

    			if(_isNew != value) {
    				_isNew = value;
    				EquipmentEvent.Trigger(EquipmentEventTypes.NewStatusChanged, this);
    			}
    		}
    	}
    	public bool isSGrade;
    	public RarityType rarity;
    	public int slotCount;
    	
    	/// <summary>
    	/// First levelDatas entry whose rarity matches the current one. GetMaxLevel and
    	/// LevelBoostCurve dereference it, so a matching entry must exist.
    	/// </summary>
    	public EquipmentLevelData LevelData {
    		get => levelDatas.FirstOrDefault(x => x.rarity == rarity);
    	}

    	/// <summary>
    	/// On runtime instances, every read replaces the local actionMetas with the initial asset's
    	/// list reference, so the clone follows the authored table. The result holds one
    	/// EnhanceRequire per entry, in the same per-rarity order.
    	/// </summary>
    	public List<EnhanceRequire> EnhanceRequires {
    		get {
    			if(isRuntimeInstance) {
    				var initialData = GetInitialDataObject() as EquipmentData;
    				actionMetas = initialData.actionMetas;
    			}

    			return actionMetas.Select(x => x.enhanceRequire).ToList();
    		}
    	}

    	/// <summary>
    	/// Same redirect to the initial asset's list as EnhanceRequires, returning the metas
    	/// themselves.
    	/// </summary>
    	public List<EquipmentEventActionMeta> ActionMetas {
    		get {
    			if(isRuntimeInstance) {
    				var initialData = GetInitialDataObject() as EquipmentData;
    				actionMetas = initialData.actionMetas;
    			}
    			
    			return actionMetas;
    		}
    	}

    	/// <summary>
    	/// Builds a new list on each call. It is empty for asset instances or when no library is
    	/// attached. Otherwise it holds the library's runtime artifacts whose combinedEquipmentGuid
    	/// equals this guid, ordered by slotIndex.
    	/// </summary>
    	public List<ArtifactData> EquippedArtifacts {
    		get {
    			if(relatedLibraryObject == null) {
    				return new List<ArtifactData>();
    			}

                if (!isRuntimeInstance)
                {
                    return new List<ArtifactData>();
                }

                return relatedLibraryObject.GetAllRuntimeDataObjectsByType(typeof(ArtifactData))
                    .Cast<ArtifactData>()
                    .Where(x => !string.IsNullOrEmpty(x.combinedEquipmentGuid) && x.combinedEquipmentGuid == this.guid)
                    .OrderBy(x => x.slotIndex)
                    .ToList();
            }
        }

        public int GetMaxLevel() => LevelData.maxLevel;

    	public List<StatMeta> baseStatMetas = new();
    	public List<EquipmentLevelData> levelDatas = new();
    	public List<EquipmentEventActionMeta> actionMetas = new();

    	public AnimationCurve LevelBoostCurve => LevelData.levelBoostCurve;

    	public StatMeta GetBaseStat() => GetBaseStat(rarity);

        /// <summary>
        /// Rarity maps to a list position by (int)rarity - 1, e.g. rarity value 3 reads index 2.
        /// The value is always taken from the initial asset's list.
        /// </summary>
        public StatMeta GetBaseStat(RarityType rarity)
        {
            EquipmentData initialObject = GetInitialDataObject() as EquipmentData;
            return initialObject.baseStatMetas[(int)rarity - 1];
        }

        /// <summary>
        /// Linear scan of the library's runtime equipment. Returns the first item whose
        /// currentEquipped equals equipType, or null.
        /// </summary>
        public static EquipmentData GetCurrentEquipped(EquipmentTypeTarget equipType, DataLibrary relatedLibrary) {
            var objects = relatedLibrary.GetAllRuntimeDataObjectsByType(typeof(EquipmentData));

            for (int i = 0; i < objects.Count; i++)
            {
                var data = objects[i] as EquipmentData;

                if(data.currentEquipped == equipType)
                {
    				return data;
                }
            }

            return null;
        }

        public int GetLevel() => level;
    	public RarityType GetRarity() => rarity;
    	public bool IsNewItem() => isNew;
    	public string GetGuid() => guid;
        public string GetInitialGuid() => initialGuid;
        /// <summary>
        /// An item counts as equipped only when it sits in its own target slot.
        /// </summary>
        public bool IsEquipped() => currentEquipped == targetEquipID;
    	public Sprite GetEquipIcon() {
            // Runtime clones without an icon copy it lazily from the initial asset and keep it.
            if (isRuntimeInstance && icon == null)
            {
                icon = (GetInitialDataObject() as EquipmentData).GetEquipIcon();
            }

            return icon;
        }

    	public string GetTitleText() => Title.GetLocalizedString();
    	/// <summary>
    	/// Samples the current rarity's boost curve at the given level, e.g. level 5 evaluates the
    	/// curve at x = 5.
    	/// </summary>
    	public float GetLevelBoost(int levelValue) => LevelBoostCurve.Evaluate(levelValue); 

        public virtual float GetLevelBoost() => GetLevelBoost(level);

        /// <summary>
        /// Clears the marker on whatever runtime item holds targetEquipID before claiming the slot;
        /// the event carries that displaced item, or null, as oldEquip. Re-equipping an item
        /// already in its slot finds the item itself, so it is sent as both new and old.
        /// </summary>
        public bool Equip()
        {
            if (!isRuntimeInstance) return false;

            var currentEquipped = GetCurrentEquipped(targetEquipID, relatedLibraryObject);
            if (currentEquipped != null) currentEquipped.currentEquipped = EquipmentTypeTarget.None;

            this.currentEquipped = targetEquipID;

            EquipmentEvent.Trigger(EquipmentEventTypes.Equip, this, 
                currentEquipped);

            return true;
        }

        public bool Detach()
        {
            if (!isRuntimeInstance) { D.Warn("Use Runtime Data"); return false; }

            if (!CanDetach()) { return false; }

            currentEquipped = EquipmentTypeTarget.None;

            // Detach events carry no new item; the removed item arrives as oldEquip.
            EquipmentEvent.Trigger(EquipmentEventTypes.Detach, null, this);
            return true;
        }

        public virtual bool CanDetach() {
            if (!isRuntimeInstance) return false;

            if (currentEquipped == EquipmentTypeTarget.None) return false;

            return true;
        }

        /// <summary>
        /// Enhance checks neither CheckCanEnhance nor IsMaxLevel; it always spends the cost and
        /// adds one level, so callers must check first.
        /// </summary>
        public bool Enhance()
        {
            if (!isRuntimeInstance) { D.Warn("Use Runtime Data"); return false; }

    		ConsumeCostForEnhance();

    		level++;

    		EquipmentEvent.Trigger(EquipmentEventTypes.Enhance, this);
    		return true;
        }

    	public virtual bool CanShred() {
    		if(!isRuntimeInstance) return false;

    		if(currentEquipped != EquipmentTypeTarget.None) return false;

    		return true;
        }

    	/// <summary>
    	/// A mix needs an unequipped runtime item at max level whose rarity is not Legendary.
    	/// </summary>
    	public virtual bool CanStartMix()
        {
    		if (!isRuntimeInstance) return false;

    		if (rarity == RarityType.Legendary) return false;

    		if (!IsMaxLevel()) return false;

    		if (currentEquipped != EquipmentTypeTarget.None) return false;

    		return true;
        }

    	/// <summary>
    	/// Two items mix only if they differ, both can start a mix, and they share rarity and
    	/// initialGuid.
    	/// </summary>
    	public virtual bool CanMixWith(IInventoryItemData other) {
            if (other == null) return false;

            if(this.IsSameAs(other)) return false;

            if(!CanStartMix()) return false;

    		if(!other.CanStartMix()) return false;

            if(rarity != other.GetRarity()) return false;

            if(initialGuid != other.GetInitialGuid()) return false;

            return true;
        }

        /// <summary>
        /// Charges the resource's runtime clone, not the asset. Mathf.Max floors the result at 0,
        /// e.g. value 3 minus cost 5 leaves 0.
        /// </summary>
        protected virtual void ConsumeCostForEnhance()
        {
            var enhanceCost = GetEnhanceCost(rarity);
            var targetResource = enhanceCost.Item1.runtimeClone as TechtreeResources;

            targetResource.value = Mathf.Max(0, targetResource.value - enhanceCost.Item2);
        }

        public bool IsMaxLevel()
        {
            if(!isRuntimeInstance)
            {
                D.Warn("Use Runtime Data");
                return false;
            }

            // The max comes from LevelData of the current rarity; asset instances have already
            // warned and returned false.
            if (level >= GetMaxLevel())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The cost depends only on rarity, not level: the rarity's baseValue is truncated to int,
        /// e.g. 12.7 gives 12.
        /// </summary>
        public (TechtreeResources, int) GetEnhanceCost(RarityType rarity)
        {
            var baseCost = ActionMetas[(int)rarity - 1].enhanceRequire;
            float result = baseCost.baseValue;

            return (baseCost.resource, (int)result);
        }

        /// <summary>
        /// Repeats the same single-step cost enhanceCount times and drops entries with no resource;
        /// an enhanceCount of 0 or less gives an empty list.
        /// </summary>
        public List<(TechtreeResources, int)> GetEnhanceCosts(RarityType rarity, int enhanceCount)
        {
            var array = new List<(TechtreeResources, int)>();

            for (int i = 0; i < enhanceCount; i++)
            {
                (TechtreeResources, int) cost = GetEnhanceCost(rarity);

                if (cost.Item1 == null) continue;

                array.Add(cost);
            }

            return array;
        }    
        

        public (TechtreeResources, int) GetShredReward(RarityType rarity)
        {
            var meta = ActionMetas[(int)rarity - 1];
    		var shredMeta = meta.shredReward;
    		var shredLevelBonus = meta.shredLevelBonus;

            // Example: baseValue 10, level 4 and bonus 0.25 give 10 * (1 + 1) = 20. The product is
            // truncated to int.
            float result = shredMeta.baseValue * (1 + level * shredLevelBonus);

    		return (shredMeta.resource, (int)result);
    	}

        /// <summary>
        /// Fails at max level. Otherwise it totals the planned costs per resource, grouped by
        /// initialGuid, and compares each total with that resource's runtime value; e.g. cost 5 for
        /// 3 enhancements needs at least 15.
        /// </summary>
        public virtual bool CheckCanEnhance(RarityType rarity, int enhanceCount = 1)
        {
            if (!isRuntimeInstance)
            {
                D.Warn("Use Runtime Data");
                return false;
            }

    		if (IsMaxLevel()) return false;

    		var groupArray = GetEnhanceCosts(rarity, enhanceCount).GroupBy(x => x.Item1.initialGuid);

           
            foreach (var group in groupArray)
            {
                if (group.Key == null) continue;

                var first = group.FirstOrDefault();

                if (first.Item1 == null) continue;
                var targetResource = first.Item1.runtimeClone as TechtreeResources;

                int sum = group.Sum(x => x.Item2);

                if (targetResource.value < sum) return false;
            }

            return true;
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeEquipmentData(this);
        }

        /// <summary>
        /// Restores only the mutable fields; _isNew is written directly, so no NewStatusChanged
        /// event fires while loading.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            var rightData = _data as RuntimeEquipmentData;
            targetEquipID = rightData.targetEquipID;
            currentEquipped = rightData.currentEquipped;
            _isNew = rightData.isNew;
            level = rightData.level;
            rarity = rightData.rarity;
            isSGrade = rightData.isSGrade;
        }

        /// <summary>
        /// Slot target and S-grade come from initData; guid, equip marker, new flag, level and
        /// rarity come from the DTO, with its integers cast straight to the enums.
        /// </summary>
        public virtual void LoadFromDTO(TALNENIX.Model.EquipmentDTO dto, EquipmentData initData) {
            SetInitData(initData);

    		this.guid = dto.Guid;
            this.targetEquipID = initData.targetEquipID;
            this.currentEquipped = (EquipmentTypeTarget)dto.CurrentEquippedId;
            this._isNew = dto.IsNew;

            this.level = dto.Level;
            // A level below 1 becomes 1, e.g. 0 gives 1. The clamp below then caps it at the max,
            // e.g. 40 gives 30 when the max is 30.
            if(this.level < 1) this.level = 1;
            // Rarity is assigned before the clamp because GetMaxLevel reads the LevelData of this
            // rarity.
            this.rarity = (RarityType)dto.Rarity;
            this.isSGrade = initData.isSGrade;

    		// 최대 레벨 보정
    		this.level = Mathf.Min(this.level, this.GetMaxLevel());
    	}

        /// <summary>
        /// Overload that takes the init data from this instance's own initial data object.
        /// </summary>
        public virtual void LoadFromDTO(TALNENIX.Model.EquipmentDTO dto) {
            var initData = GetInitialDataObject() as EquipmentData;
            LoadFromDTO(dto, initData);
        }

        /// <summary>
        /// Only asset instances react to selection, by rebuilding their level data.
        /// </summary>
        public override void Selected()
        {
            if (isRuntimeInstance)
                return;

            RefreshLevelData();
        }

        /// <summary>
        /// Lets each EquipmentLevelData AutoFill itself; runtime clones return immediately.
        /// </summary>
        public void RefreshLevelData()
        {
            if (isRuntimeInstance)
                return;
            
            foreach(var levelData in  levelDatas)
            {
                levelData.AutoFill();
            }
        }
    }
}
