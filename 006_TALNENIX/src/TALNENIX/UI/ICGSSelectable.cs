/*
 * Lets outside code drive a selectable into a given SelectableStateType.
 */
using TALNENIX.Common;

namespace TALNENIX.UI
{
    public interface ICGSSelectable
    {
        void DoStateTransitionExternal(SelectableStateType state);
    }
}
