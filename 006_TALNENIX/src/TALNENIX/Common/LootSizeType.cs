/*
 * Four loot sizes, Size_1 to Size_4, valued 0 to 3.
 */
namespace TALNENIX.Common
{
    public enum LootSizeType
    {
        Size_1,
        Size_2,
        Size_3,
        Size_4
    }
}
