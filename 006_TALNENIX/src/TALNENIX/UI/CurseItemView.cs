/*
 * Fills a curse row's icon, title and description; each widget is optional, and a null or empty
 * title or description leaves the previous text in place instead of clearing it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class CurseItemView : MonoBehaviour
    {
        public Image curseIcon;
        public Text titleText;
        public Text descText;

        public virtual void Draw(Sprite icon, string title, string desc)
        {
            if (curseIcon)
            {
                curseIcon.sprite = icon;
            }

            if (titleText && !string.IsNullOrEmpty(title))
            {
                titleText.text = title;
            }

            if (descText && !string.IsNullOrEmpty(desc))
            {
                descText.text = desc;
            }
        }
    }
}
