/*
 * Wraps a UI bar's RectTransform, background Image and Text, letting callers set the text and
 * color while ignoring references that are not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class Bar : MonoBehaviour
    {
        public Image BackgroundImage;
        public Text BarText;

        private RectTransform _rectTransform;
        public RectTransform BarRT
        {
            get
            {
                // Looked up on first access and cached for later calls.
                if (_rectTransform == null)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }
                return _rectTransform;
            }
        }

        public void SetText(string text)
        {
            if (BarText)
            {
                BarText.text = text;
            }
        }
        
        public void SetColor(Color color)
        {
            if (BackgroundImage)
            {
                BackgroundImage.color = color;
            }
        }
    }
}
