/*
 * Fills a relic row's icon, title and description; any unassigned widget is skipped, and a null or
 * empty title or description keeps the text already shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class RelicItemView : MonoBehaviour
    {
        public Image relicIcon;
        public Text titleText;
        public Text descText;

        public virtual void Draw(Sprite icon, string title, string desc)
        {
            if (relicIcon)
            {
                relicIcon.sprite = icon;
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
