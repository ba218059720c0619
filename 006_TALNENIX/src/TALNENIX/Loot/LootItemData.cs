using System;
using UnityEngine;

namespace TALNENIX.Loot
{
    /// <summary>
    /// One drop: Quantity of a given prefab, or Quantity rolls of a dungeon loot table.
    /// </summary>
    [Serializable]
    public class LootItemData
    {
        public enum ItemType
        {
            GameObject,
            LootTable,
        }

        public ItemType Type = ItemType.GameObject;
        public int Quantity = 1;
        public GameObject GameObjectToLoot;
        public DungeonLootTableSetting LootTable;
    }
}
