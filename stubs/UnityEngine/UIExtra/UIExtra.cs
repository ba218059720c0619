// Stand-in for uGUI pieces beyond the base widgets: LayoutGroup, GridLayoutGroup, RectMask2D,
// Outline, and Text's preferred size and overflow. Values are held as data; no layout or mesh is
// computed (preferred sizes are estimated from the text and font size).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class LayoutGroup : UIBehaviour { }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public int constraintCount { get; set; } = 2;
    }

    public partial class RectMask2D : UIBehaviour { }

    public partial class Outline : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public partial class Text
    {
        public HorizontalWrapMode horizontalOverflow { get; set; }

        /// <summary>Estimated: half the font size per character of the longest line.</summary>
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in text.Split('\n')) longest = Math.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }

        /// <summary>Estimated: one font size per line.</summary>
        public float preferredHeight => text.Split('\n').Length * fontSize;
    }
}

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }
}
