// Stand-in for uGUI's ScrollRect: holds its content and viewport, the scroll axes and the normalized
// scroll positions it is given (0 = bottom/left, 1 = top/right); it does no dragging or layout.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] float m_HorizontalNormalizedPosition;
        [SerializeField] float m_VerticalNormalizedPosition = 1f;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public float horizontalNormalizedPosition { get => m_HorizontalNormalizedPosition; set => m_HorizontalNormalizedPosition = value; }
        public float verticalNormalizedPosition { get => m_VerticalNormalizedPosition; set => m_VerticalNormalizedPosition = value; }
    }
}
