/*
 * Displays one hero skill. Initialization stores the skill asset and redraws the view at once with
 * the icon, localized title and description, and a level label, or with blanks when the asset is
 * null. Clicks are ignored while isEnabled is false.
 */
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(SkillItemView))]
    public class SkillItemController : MonoBehaviour
    {
        public SkillItemView view;
        public bool isEnabled;
        
        protected SkillBaseSO _heroSKillData;

        public virtual void Initialization(SkillBaseSO heroSkillData)
        {
            _heroSKillData = heroSkillData;
            UpdateView();
        }

        protected virtual void UpdateView()
        {
            if (view)
            {
                if (_heroSKillData)
                {
                    // The level label is built as "lv." plus the number, so level 2 shows "lv.2".
                    view.Draw(_heroSKillData.icon, 
                        TALNENIXLocalizationManager.Instance.GetLocalizedText(_heroSKillData.titleKey), 
                        TALNENIXLocalizationManager.Instance.GetLocalizedText(_heroSKillData.descKey),
                        $"lv.{_heroSKillData.level}");
                }
                else
                {
                    // Empty strings make SkillItemView keep its previous title and description,
                    // hide the icon by alpha and blank the level.
                    view.Draw(null, "", "", "");
                }
            }
        }

        public virtual void OnClick()
        {
            if (!isEnabled)
                return;
        }
    }
}
