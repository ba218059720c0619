using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// One row of the damage meter: skill label, damage text, icon, and a bar filled to the skill's
    /// share of the damage in the skill's colour.
    /// </summary>
    public class DamageLogView : MonoBehaviour
    {
        [SerializeField] private Text labelText;
        [SerializeField] private Text damageText;
        [SerializeField] private Image icon;
        [SerializeField] private Image bar;

        public void Draw(string label, string damage, Sprite sprite, float percentage, Color color)
        {
            if (labelText) labelText.text = label;
            if (damageText) damageText.text = damage;
            if (icon) icon.sprite = sprite;
            if (bar)
            {
                bar.fillAmount = percentage;
                bar.color = color;
            }
        }
    }
}
