/*
 * Serializable loot table over EquipmentBaseLoot entries yielding EquipmentData.
 */
using TALNENIX.Loot;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class EquipmentBaseLootTable : LootTableDataObject<EquipmentBaseLoot, EquipmentData>
    {

    }
}
