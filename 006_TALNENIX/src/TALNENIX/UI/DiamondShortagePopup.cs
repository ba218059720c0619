/*
 * Popup that fills two assigned UI text fields with a title and an amount-labelled description.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TALNENIX.UI
{
    public class DiamondShortagePopup:BasePopup
    {
        public Text titleText;
        public Text descText;
        public void SetTitle(string title)
        {
            titleText.text = title;
        }

        public void SetDesc(string desc, int amount)
        {
            // For example, ("Cost", 30) displays "Cost : 30".
            descText.text = $"{desc} : {amount}";
        }
    }
}
