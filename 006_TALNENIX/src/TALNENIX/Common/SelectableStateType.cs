/*
 * Five selectable visual states from Normal at 0 to Disabled at 4.
 */
namespace TALNENIX.Common
{
    public enum SelectableStateType
    {
        Normal,
        Highlighted,
        Pressed,
        Selected,
        Disabled,
    }
}
