/*
 * Shows one skill's entry in a damage log. SetUp stores the entry, and it must run before Draw.
 * Draw activates the object and passes the view a localized "name.lvN" label, the damage text, an
 * icon, the skill's share of total damage and a color. Hide deactivates the object.
 */
using System.Linq;
using TALNENIX.Manager;
using Dradaria.Extensions;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(DamageLogView))]
    public class DamageLogController : MonoBehaviour
    {
        public DamageLogView View;

        DamageLogWrapper _damageLog;
        public void SetUp(DamageLogWrapper damageLog)
        {
            _damageLog = damageLog;
        }

        public void Draw()
        {
            gameObject.SetActive(true);

            // Without a View the object is still activated, but nothing is drawn.
            if (View)
            {
                var ja = TALNENIXLocalizationManager.Instance.GetLocalizedText(_damageLog.SkillNameKey);
                var label = $"{ja}.lv{_damageLog.SkillLevel}";

                // This is the entry's share of the summed TotalDamage of all current entries. For
                // example, 30 out of 120 gives 0.25.
                float p = (float)(_damageLog.Values.TotalDamage / DamageLogManager.Instance.CurrentValues.Sum(x => x.Values.TotalDamage));

                string damageText = DamageStringFormat.SkillDamageText(_damageLog.Values, p, DamageLogManager.Instance.formatOptions);

                Sprite icon = _damageLog.SkillIcon;
                Color color = _damageLog.SkillType.ToString().RandomColorFromString();
                View.Draw(label, damageText, icon, p, color);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
