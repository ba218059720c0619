/*
 * Pairs an equipment loot table with a rarity loot table and a title key, and draws equipment from
 * the first. For saving, RuntimeEquipmentBaseLootTableData keeps the serialized loot entries and
 * refers to the rarity table only by its guid.
 */
using TALNENIX.Loot;
using Welnoria;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TALNENIX.Model
{
    public class EquipmentBaseLootTableData : DataObject
    {
        public string TitleKey;

        public EquipmentBaseLootTable lootTable;
        public EquipmentRarityLootTableData rarityLoot;

        /// <summary>
        /// Returns null when the table yields no entry.
        /// </summary>
        public virtual EquipmentData GetLoot() => lootTable.GetLoot()?.Loot;

        public virtual void ComputeWeights()
        {
            // A missing table is skipped instead of dereferenced.
            if (lootTable == null) { return; }

            lootTable.ComputeWeights();
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeEquipmentBaseLootTableData(this);
        }
    }

    public class RuntimeEquipmentBaseLootTableData : SerializableDataObject
    {
        public List<RuntimeLootDataObject> loots;
        public string rarityLoot;

        public RuntimeEquipmentBaseLootTableData(EquipmentBaseLootTableData _value)
        {
            loots = _value.lootTable.GetSerializedData();
            rarityLoot = _value.rarityLoot.guid;
        }
    }
}
