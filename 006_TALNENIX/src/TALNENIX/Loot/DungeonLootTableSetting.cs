using System;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Loot
{
    [Serializable]
    public class DungeonLoot : MMLoot<GameObject>
    {
        /// <summary>
        /// Amount carried by one drop of this prefab (stacked drops add up).
        /// </summary>
        public float Amount = 1f;
    }

    [Serializable]
    public class DungeonLootTable : MMLootTable<DungeonLoot, GameObject>
    {
        public LootActorType LootActorType;
        /// <summary>
        /// Chance of one roll to drop anything, before the drop-rate bonus.
        /// </summary>
        [Range(0f, 1f)] public float DropRate = 1f;
    }

    /// <summary>
    /// The dungeon's item drops: one weighted table per loot actor type.
    /// </summary>
    public class DungeonLootTableSetting : ScriptableObject
    {
        public List<DungeonLootTable> LootTables = new List<DungeonLootTable>();

        /// <summary>
        /// Rolls the table of the given type quantity times. Each roll drops with
        /// DropRate * (1 + dropRateBonus), then picks a prefab by weight.
        /// </summary>
        public List<ResultFromLoot> GetLoot(LootActorType lootActorType, int quantity, float dropRateBonus)
        {
            var results = new List<ResultFromLoot>();
            var table = LootTables.Find(x => x.LootActorType == lootActorType);
            if (table == null) return results;

            float chance = table.DropRate * (1f + dropRateBonus);
            for (int i = 0; i < quantity; i++)
            {
                if (UnityEngine.Random.value >= chance) continue;
                var loot = table.GetLoot();
                if (loot != null && loot.Loot != null)
                    results.Add(new ResultFromLoot(loot.Loot, loot.Amount));
            }
            return results;
        }
    }
}
