// Stand-in for UnityEngine.UIElements (UI Toolkit): the element types that editor-inspector fields
// of the project declare. Nothing builds or draws them here.
namespace UnityEngine.UIElements
{
    public partial class VisualElement { }

    public partial class Label : VisualElement { }

    public partial class FloatField : VisualElement { }
}
