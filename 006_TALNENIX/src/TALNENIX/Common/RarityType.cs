/*
 * Rarity tiers; None is 0, then Normal, Magic, Rare and Legendary at 1 to 4.
 */
namespace TALNENIX.Common
{
    public enum RarityType
    {
        None,
        Normal,
        Magic,
        Rare,
        Legendary
    }
}
