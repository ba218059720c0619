/*
 * Shows one price entry. It sets the icon when an Image is assigned and writes the amount with an
 * "x" prefix, so "1,500" becomes "x1,500", or it hides the text when the amount is empty, which is
 * the default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class ShopItemPrice : MonoBehaviour
    {
        public Image priceIcon;
        public Text priceText;

        public void Draw(Sprite icon, string text = "")
        {
            if (priceIcon)
            {
                priceIcon.sprite = icon;
            }

            if (priceText && text.Length > 0)
            {
                priceText.text = $"x{text}";
            }
            else if (priceText)
            {
                priceText.enabled = false;
            }
        }
    }
}
