/*
 * Every frame, this resets the text to its base font size and then shrinks it in proportion if the
 * text overflows its rect. It checks preferred height when the text wraps and preferred width
 * otherwise, and it never raises the size above the base.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
    public class TextSizeFitter : MonoBehaviour
    {
        [SerializeField] private Text _text;
        [SerializeField] private int _baseFontSize;

        [SerializeField] private RectTransform _textRectRectTransform;

        private Rect TextRect => _textRectRectTransform.rect;

        private void Update()
        {
            UpdateFontSize();
        }

        private void UpdateFontSize()
        {
            // Resetting first means the preferred size is measured at the base size rather than
            // last frame's reduced size.
            _text.fontSize = _baseFontSize;

            if (_text.horizontalOverflow == HorizontalWrapMode.Wrap)
                UpdateSizeVertical();
            else
                UpdateSizeHorizontal();
        }

        private void UpdateSizeVertical()
        {
            if (_text.preferredHeight > TextRect.height)
            {
                // With a rect height of 50, a preferred height of 100 and a base of 20, the rate
                // is 0.5 and the size becomes 10; the int cast truncates any fraction.
                var rate = TextRect.height / _text.preferredHeight;
                _text.fontSize = (int)(_baseFontSize * rate);
            }
        }

        private void UpdateSizeHorizontal()
        {
            if (_text.preferredWidth > TextRect.width)
            {
                var rate = TextRect.width / _text.preferredWidth;
                _text.fontSize = (int)(_baseFontSize * rate);
            }
        }
    }
}
