using TALNENIX.Common;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// A Selectable whose visual state can be set from code, for example to keep a slot looking
    /// highlighted after the focus has moved on.
    /// </summary>
    public class TALNENIXSelectable : Selectable, ICGSSelectable
    {
        /// <summary>
        /// The states are declared in the same order as the Selectable's own.
        /// </summary>
        public void DoStateTransitionExternal(SelectableStateType state)
        {
            DoStateTransition((SelectionState)state, false);
        }
    }
}
