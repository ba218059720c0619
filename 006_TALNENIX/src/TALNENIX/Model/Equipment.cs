/*
 * Holds equipment data types: per-rarity settings that generate a level-boost curve, and a rarity
 * loot table wrapped in a DataObject that rolls a RarityType and can produce a runtime
 * serializable snapshot of its loot entries. It also holds an inventory item that carries its
 * EquipmentData and icon and name-key sets for flags. The wrapper recomputes the table's weights
 * whenever OnValidate runs, which keeps computed weights in step with edits to the table.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using MoreMountains.Tools;
using Welnoria.Attributes;

using UnityEngine;
using MyBox;
using Dradaria.Extensions;
using UnityEngine.Serialization;
using UnityEngine.TextCore;
using Welnoria;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class EquipmentLevelData
    {
        public RarityType rarity;

        [field: SerializeField]
        public AnimationCurve levelBoostCurve = new();

        [field: SerializeField]
        public AnimationCurveType curveType;

        [field: SerializeField]
        [field: Min(1)]
        public float maxValue = 1;

        [field: SerializeField]
        public int maxLevel;

        /// <summary>
        /// Rebuilds levelBoostCurve from maxLevel, maxValue and curveType through the AutoFill
        /// extension; run it again after changing any of those three fields.
        /// </summary>
        public void AutoFill()
        {
            levelBoostCurve.AutoFill(maxLevel, maxValue, curveType);
        }
    }

    [System.Serializable]
    public class EquipmentRarityLoot : TALNENIX.Loot.LootGeneric<RarityType>
    {
        public EquipmentRarityLoot()
        {
        }
    }

    [System.Serializable]
    public class EquipmentRarityLootTable : TALNENIX.Loot.LootTableGeneric<EquipmentRarityLoot ,RarityType>
    {
        public EquipmentRarityLootTable()
        {
        }
    }

    public class EquipmentRarityLootTableData : DataObject
    {
        public EquipmentRarityLootTable lootTable;

        public virtual RarityType GetLoot()
        {
            // Returns only the rolled entry's Loot value, the rarity itself, not the loot entry.
            return lootTable.GetLoot().Loot;
        }

        public virtual void ComputeWeights()
        {
            lootTable.ComputeWeights();
        }

        protected void OnValidate()
        {
            ComputeWeights();
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeEquipmentRarityLootTableData(this);
        }
    }

    public class RuntimeEquipmentRarityLootTableData : SerializableDataObject
    {
        public List<TALNENIX.Loot.RuntimeLootDataGeneric<RarityType>> loots;

        public RuntimeEquipmentRarityLootTableData(EquipmentRarityLootTableData value)
        {
            loots = value.lootTable.GetSerializedData();
        }
    }

    public class InventoryEquipmentItem : MoreMountains.InventoryEngine.InventoryItem
    {
        public EquipmentData equipment;
    }

    [System.Serializable]
    public class FlagInfo
    {
        public Sprite Icon;
        public Sprite Box;
        public string NameKey;
    }

    [System.Serializable]
    public class FlagCollection : ScriptableObject
    {
        public List<FlagInfo> Flags = new();
    }
}
