// Stand-in for uGUI Selectable's visual state transition (protected API): the states, and a
// transition that draws nothing.
namespace UnityEngine.UI
{
    public partial class Selectable
    {
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }
    }
}
