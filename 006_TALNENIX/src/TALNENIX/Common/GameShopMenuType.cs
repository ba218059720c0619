/*
 * Shop menu slots; None is 0, Ring1 7, Ring2 8 and Amulet 9.
 */
namespace TALNENIX.Common
{
    public enum GameShopMenuType
    {
        None,
        Weapon,
        Shield,
        Helmet,
        Body,
        Glove,
        Boots,
        Ring1,
        Ring2,
        Amulet
    }
}
