// Stand-in for TextMesh Pro (TMPro): text components that hold their text, colour and settings; no
// layout or mesh is built. SetText formats "{0}"-style arguments ("{0:2}" gives two decimals) as
// TextMesh Pro does.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, Justified = 528,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Midline = 4098, Capline = 8194, Baseline = 2050,
    }

    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }

    public partial class TMP_FontAsset : ScriptableObject { }

    public abstract partial class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? string.Empty;
        }

        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36f;
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool enableAutoSizing { get; set; }
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        public TextOverflowModes overflowMode { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        public Vector4 margin { get; set; }
        public bool isRightToLeftText { get; set; }

        public float alpha
        {
            get => color.a;
            set
            {
                var c = color;
                c.a = value;
                color = c;
            }
        }

        /// <summary>
        /// The width is estimated from the character count alone, at half the font size per
        /// character: 10 characters at size 36 give 180. TextMesh Pro instead measures the laid-out
        /// glyphs of the font.
        /// </summary>
        public virtual float preferredWidth => m_text.Length * fontSize * 0.5f;
        /// <summary>
        /// Always one line at 1.2 times the font size, whatever the text holds. TextMesh Pro
        /// instead measures every laid-out line.
        /// </summary>
        public virtual float preferredHeight => fontSize * 1.2f;

        public void ForceMeshUpdate() { }
        public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing) { }

        public void SetText(string sourceText) => text = sourceText;

        public void SetText(string sourceText, float arg0) => text = Format(sourceText, arg0);
        public void SetText(string sourceText, float arg0, float arg1) => text = Format(sourceText, arg0, arg1);
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => text = Format(sourceText, arg0, arg1, arg2);

        static string Format(string source, params float[] args)
        {
            return Regex.Replace(source ?? string.Empty, @"\{(\d)(?::(\d+))?\}", m =>
            {
                int index = m.Groups[1].Value[0] - '0';
                if (index >= args.Length) return m.Value;
                int decimals = m.Groups[2].Success ? int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
                return args[index].ToString("F" + decimals, CultureInfo.InvariantCulture);
            });
        }
    }

    public partial class TextMeshProUGUI : TMP_Text { }

    public partial class TextMeshPro : TMP_Text { }
}
