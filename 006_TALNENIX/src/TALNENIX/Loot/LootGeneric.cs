using System;
using System.Collections.Generic;
using MoreMountains.Tools;

namespace TALNENIX.Loot
{
    /// <summary>
    /// A weighted loot entry whose payload is a plain value (a rarity, an enum...).
    /// </summary>
    [Serializable]
    public class LootGeneric<T> : MMLoot<T>
    {
    }

    /// <summary>
    /// Weighted table of LootGeneric entries: GetLoot rolls over the cumulative weights as
    /// MMLootTable does.
    /// </summary>
    [Serializable]
    public class LootTableGeneric<TLoot, T> : MMLootTable<TLoot, T> where TLoot : LootGeneric<T>
    {
        /// <summary>
        /// One save row per entry: its value and its weight.
        /// </summary>
        public List<RuntimeLootDataGeneric<T>> GetSerializedData()
        {
            var list = new List<RuntimeLootDataGeneric<T>>();
            if (ObjectsToLoot == null) return list;
            foreach (var loot in ObjectsToLoot)
                list.Add(new RuntimeLootDataGeneric<T>(loot.Loot, loot.Weight));
            return list;
        }
    }

    /// <summary>
    /// Save row of a LootGeneric entry.
    /// </summary>
    [Serializable]
    public class RuntimeLootDataGeneric<T>
    {
        public T loot;
        public float weight;

        public RuntimeLootDataGeneric() { }

        public RuntimeLootDataGeneric(T loot, float weight)
        {
            this.loot = loot;
            this.weight = weight;
        }
    }
}
