/*
 * Inventory sort options; None is the zero default, so an unset value means no sorting.
 */
namespace TALNENIX.UI
{
    public enum InventorySortType
    {
        None,
        SortByRarity
    }
}
