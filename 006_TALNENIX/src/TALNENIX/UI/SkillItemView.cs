/*
 * Draws one skill slot. A null icon makes the image fully transparent instead of clearing its
 * sprite. Empty title and description keep their previous text, while an empty level blanks the
 * level label.
 */
using DG.DeExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class SkillItemView : MonoBehaviour
    {
        public Image skillIcon;
        public Text titleText;
        public Text descText;
        public Text levelText;

        public virtual void Draw(Sprite icon, string title, string desc, string level)
        {
            if (skillIcon)
            {
                if (icon == null)
                {
                    // Only alpha changes here, so the old sprite stays assigned but is invisible.
                    skillIcon.SetAlpha(0f);
                }
                else
                {
                    skillIcon.SetAlpha(1f);
                    skillIcon.sprite = icon;
                }
            }

            if (titleText && !string.IsNullOrEmpty(title))
            {
                titleText.text = title;
            }

            if (descText && !string.IsNullOrEmpty(desc))
            {
                descText.text = desc;
            }

            if (levelText && !string.IsNullOrEmpty(level))
            {
                levelText.text = level;
            }
            else if (levelText)
            {
                levelText.text = "";
            }
        }
    }
}
