/*
 * Fills one popup choice from a skill asset, or from the gamble icon and blank texts when the
 * skill is null. On click it either equips that skill on the current hero or runs the hero's
 * resource gamble, then closes the new-skill popup. EnableSlot and DisableSlot gate the click
 * through the button's interactable flag.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    /// <summary>
    /// One candidate of the new-skill popup. Clicking equips its skill on the hero, or, for an
    /// empty slot, plays the resource gamble instead; then the popup closes.
    /// </summary>
    public class NewSkillSlot : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Sprite resourceGambleIcon;
        [SerializeField] private TMP_Text titleText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private Button button;

        /// <summary>
        /// Null marks the resource-gamble choice; SetUp writes it and SlotClicked branches on it.
        /// </summary>
        public SkillBaseSO targetSkill;

        public void SetUp(SkillBaseSO skill)
        {
            targetSkill = skill;
            if (icon != null)
            {
                icon.sprite = skill != null ? skill.icon : resourceGambleIcon;
            }
            if (titleText != null)
            {
                titleText.text = skill != null ? TALNENIXLocalizationManager.Instance.GetLocalizedText(skill.titleKey) : "";
            }
            if (descText != null)
            {
                descText.text = skill != null ? TALNENIXLocalizationManager.Instance.GetLocalizedText(skill.descKey) : "";
            }
        }

        public void EnableSlot()
        {
            button.interactable = true;
        }

        public void DisableSlot()
        {
            button.interactable = false;
        }

        /// <summary>
        /// A disabled slot ignores the click.
        /// </summary>
        public void SlotClicked()
        {
            // A disabled Button does not fire onClick, so this guard matters when the method is
            // called some other way.
            if (!button.interactable)
            {
                return;
            }

            // The hero is read at click time rather than in SetUp, so whichever hero is current
            // receives the choice.
            var hero = MMSingleton<HeroManager>.Instance.Hero;
            if (targetSkill != null)
            {
                MMPersistentSingleton<HeroSkillLootManager>.Instance.EquipSkill(hero, targetSkill);
            }
            else
            {
                hero.skillHandler.PlayResourceGamble();
            }
            PopupManager.ClosePopup(PopupType.NewSkillPopup);
        }
    }
}
