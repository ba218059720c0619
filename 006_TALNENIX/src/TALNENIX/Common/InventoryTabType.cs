/*
 * Inventory tabs; Amulet is pinned at 9, leaving 8 unnamed, so Artifact is 10 and
 * FoodMixedMaterial 11.
 */
namespace TALNENIX.Common
{
    public enum InventoryTabType
    {
        None,
        Weapon,
        Shield,
        Helmet,
        Body,
        Glove,
        Boots,
        Ring,
        Amulet = 9,

        Artifact,
        FoodMixedMaterial,
    }
}
