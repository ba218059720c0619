using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using Welnoria;

namespace TALNENIX.Loot
{
    /// <summary>
    /// A weighted loot entry whose payload is a Welnoria data asset.
    /// </summary>
    [Serializable]
    public class LootDataObject<T> : MMLoot<T> where T : DataObject
    {
    }

    /// <summary>
    /// Weighted table of data assets; saved by the assets' initial guids.
    /// </summary>
    [Serializable]
    public class LootTableDataObject<TLoot, T> : MMLootTable<TLoot, T> where TLoot : LootDataObject<T> where T : DataObject
    {
        public List<RuntimeLootDataObject> GetSerializedData()
        {
            var list = new List<RuntimeLootDataObject>();
            if (ObjectsToLoot == null) return list;
            foreach (var loot in ObjectsToLoot)
                list.Add(new RuntimeLootDataObject(loot.Loot != null ? loot.Loot.initialGuid : null, loot.Weight));
            return list;
        }
    }

    /// <summary>
    /// Save row of a LootDataObject entry: the loot's initial guid and its weight.
    /// </summary>
    [Serializable]
    public class RuntimeLootDataObject : RuntimeLootDataGeneric<string>
    {
        public RuntimeLootDataObject() { }

        public RuntimeLootDataObject(string loot, float weight) : base(loot, weight) { }
    }
}
