using TALNENIX.World;
using UnityEngine;

namespace TALNENIX.Loot
{
    /// <summary>
    /// The prefab that experience drops are made from.
    /// </summary>
    public class DungeonExpLootSetting : ScriptableObject
    {
        public PickableEXP ExpLoot;

        public PickableEXP GetExpLoot() => ExpLoot;
    }
}
