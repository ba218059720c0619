/*
 * Equipment slot targets; Ring is 7, Ring2 8 and Amulet 9, the same numbers GameShopMenuType uses.
 */
namespace TALNENIX.Common
{
    public enum EquipmentTypeTarget
    {
        None,
        Weapon,
        Shield,
        Helmet,
        Body,
        Glove, // 장갑
        Boots, // 신발
        Ring,
        Ring2,
        Amulet,
        Undefined
    }
}
