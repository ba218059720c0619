using TALNENIX.Common;

namespace Dradaria.Extensions
{
    /// <summary>
    /// Inventory tab <-> equipment type target conversion extensions
    /// Bridges UI inventory categories (InventoryTabType) and item equipment targets (EquipmentTypeTarget)
    /// </summary>
    public static class TabTypeExtensions
    {
        /// <summary>
        /// Convert inventory tab type to equipment type target
        /// </summary>
        /// <param name="tabType">Inventory tab type</param>
        /// <returns>Equipment type target</returns>
        public static EquipmentTypeTarget ToEquipmentTypeTarget(this InventoryTabType tabType)
        {
            // Weapon through Amulet map one to one by name. Artifact has no equipment counterpart,
            // so converting Artifact to a target and back yields InventoryTabType.None rather than
            // Artifact. Any tab not listed also gives None.
            return tabType switch
            {
                InventoryTabType.Weapon => EquipmentTypeTarget.Weapon,
                InventoryTabType.Shield => EquipmentTypeTarget.Shield,
                InventoryTabType.Helmet => EquipmentTypeTarget.Helmet,
                InventoryTabType.Body => EquipmentTypeTarget.Body,
                InventoryTabType.Glove => EquipmentTypeTarget.Glove,
                InventoryTabType.Boots => EquipmentTypeTarget.Boots,
                InventoryTabType.Ring => EquipmentTypeTarget.Ring,
                InventoryTabType.Amulet => EquipmentTypeTarget.Amulet,
                InventoryTabType.Artifact => EquipmentTypeTarget.None, // No artifact equipment type
                _ => EquipmentTypeTarget.None
            };
        }

        /// <summary>
        /// Convert equipment type target to inventory tab type
        /// </summary>
        /// <param name="type">Equipment type target</param>
        /// <returns>Inventory tab type</returns>
        public static InventoryTabType ToInventoryTabType(this EquipmentTypeTarget type)
        {
            // Inverse of ToEquipmentTypeTarget for the eight slot types. None and any value not
            // listed give InventoryTabType.None, so callers always receive a defined tab.
            return type switch
            {
                EquipmentTypeTarget.Weapon => InventoryTabType.Weapon,
                EquipmentTypeTarget.Shield => InventoryTabType.Shield,
                EquipmentTypeTarget.Helmet => InventoryTabType.Helmet,
                EquipmentTypeTarget.Body => InventoryTabType.Body,
                EquipmentTypeTarget.Glove => InventoryTabType.Glove,
                EquipmentTypeTarget.Boots => InventoryTabType.Boots,
                EquipmentTypeTarget.Ring => InventoryTabType.Ring,
                EquipmentTypeTarget.Amulet => InventoryTabType.Amulet,
                EquipmentTypeTarget.None => InventoryTabType.None,
                _ => InventoryTabType.None
            };
        }
    }
}
