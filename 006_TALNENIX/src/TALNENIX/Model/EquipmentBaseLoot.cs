/*
 * Serializable loot entry binding the shared loot-entry base to EquipmentData.
 */
using TALNENIX.Loot;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class EquipmentBaseLoot : LootDataObject<EquipmentData>
    {
       
    }
}
