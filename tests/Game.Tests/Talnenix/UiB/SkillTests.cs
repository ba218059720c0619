using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.UiB
{
    /// <summary>ui.md 2E and core jobs 24–25: the level-up skill choice, the level-up notice, the skill chart, skill HUDs.</summary>
    public class SkillTests : UiBTest
    {
        static NewSkillPopup NewSkillPrefab(DataLibrary library, TechtreeResources diamonds)
        {
            var popup = PopupPrefab<NewSkillPopup>(PopupType.NewSkillPopup);
            var slot = Prefab<NewSkillSlot>("Slot");
            Set(slot, "button", slot.gameObject.AddComponent<Button>());
            Set(slot, "titleText", Child<TextMeshProUGUI>(slot));
            popup.slotPrefab = slot;
            popup.contentGrid = Child<GridLayoutGroup>(popup);
            Set(popup, "rerollButton", Child<Transform>(popup, "Reroll").gameObject);
            popup.rerollPriceConfig = ScriptableObject.CreateInstance<RerollSkillPriceConfig>();
            Set(popup.rerollPriceConfig, "dataLibrary", library);
            Set(popup.rerollPriceConfig, "resource", diamonds);
            return popup;
        }

        [Fact]
        public void LevellingUpOffersSkillsRerollsFreeThenForDiamondsAndAPickedSlotIsEquipped()
        {
            var diamonds = Currency("Diamond", 1200);
            var save = Save(new DataObject[] { diamonds });
            var skills = new[] { Skill(HeroSkillType.Archer), Skill(HeroSkillType.Cleric), Skill(HeroSkillType.Scout), Skill(HeroSkillType.Sage) };
            Popups(NewSkillPrefab(save.GetDataLibrary(TALNENIXDataType.TALNENIX), diamonds));
            var hero = Hero(Loot(skills));

            hero.runtimeExp.AddXP(150);
            Engine.Step();
            var popup = (NewSkillPopup)PopupManager.GetPopup(PopupType.NewSkillPopup);
            Assert.True(popup.IsOpen);
            Assert.Equal(3, popup.candidates.Distinct().Count());
            Assert.Subset(skills.ToHashSet(), popup.CurrentShownCandidates.ToHashSet());

            popup.Reroll();
            popup.Reroll();
            Assert.Equal(200, Live(diamonds).value);
            Assert.False(popup.transform.Find("Reroll").gameObject.activeSelf);
            popup.Reroll();
            Assert.Equal(200, Live(diamonds).value);

            var slot = popup.slotContainer[1];
            var picked = slot.targetSkill;
            slot.SlotClicked();
            Assert.False(popup.IsOpen);
            Assert.Equal(picked, Assert.Single(hero.skillHandler.equippedSkills).skillSo);
        }
    }
}
