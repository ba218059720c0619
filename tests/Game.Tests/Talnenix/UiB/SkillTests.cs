using System.Collections.Generic;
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
    
        static HeroStatLootSO HealthLoot(float gain)
        {
            var loot = ScriptableObject.CreateInstance<HeroStatLootSO>();
            var config = new HeroStatLootConfig(HeroType.Yuri);
            var health = new HeroStatLootResult(Constant.HeroStat.HEALTH_DEF_ID, OperatorType.Add, gain);
            health.weightList.Add(new HeroStatLootWeight(true, 1));
            config.statResults.Add(health);
            loot.statLootConfigs = new List<HeroStatLootConfig> { config };
            return loot;
        }

        [Fact]
        public void ALevelGainedRollsItsStatsAndQueuesTheNoticeWhoseRerollCostsDiamondsAndWhoseCloseAppliesThem()
        {
            var diamonds = Currency("Diamond", 1500);
            var stats = Asset<HeroStatsData>("Yuri stats", d => { Set(d, "heroType", HeroType.Yuri); Set(d, "configSO", ExpConfig()); });
            var player = Asset<PlayerData>("Player", p => p.heroStatsDatas = new List<HeroStatsData> { stats });
            var library = Save(new DataObject[] { diamonds, stats, player }).GetDataLibrary(TALNENIXDataType.TALNENIX);
            Scene<PlayerManager>(p => { Set(p, "data", library); Set(p, "playerData", player); });
            Scene<HeroStatLootManager>(m => Set(m, "statLootSO", HealthLoot(5)));
            Scene<AchievementManager>();
            var notice = PopupPrefab<LevelUpNoticePopup>(PopupType.LevelUpNoticePopup);
            notice.LevelText = Child<Text>(notice);
            notice.HeroIcon = Child<Image>(notice);
            notice.imageAnimator = Child<global::Dradaria.SpriteAnimators.ImageAnimator>(notice);
            notice.rerollButton = Child<Transform>(notice, "Reroll").gameObject;
            notice.rerollPriceConfig = ScriptableObject.CreateInstance<RerollLevelupStatPriceConfig>();
            Set(notice.rerollPriceConfig, "dataLibrary", library);
            Set(notice.rerollPriceConfig, "resource", diamonds);
            Popups(notice);
            var hero = Hero(inventory: library);
            float Health() => hero.runtimeStats.Records[Constant.HeroStat.HEALTH_DEF_ID].GetValue();

            PlayerManager.Instance.AddExp(0.6f);
            PlayerManager.Instance.AddExp(99.6f);
            var popup = (LevelUpNoticePopup)PopupManager.GetPopup(PopupType.LevelUpNoticePopup);
            Assert.True(popup.IsOpen);
            Assert.Equal((100, 1, "2"), (Live(stats).CurrentXP, Live(stats).CurrentLevel, popup.LevelText.text));
            Assert.Equal(5, Assert.Single(Live(stats).GetStatsForLevel(1)).value);
            Assert.Equal(100, Health());

            popup.PressRerollButton();
            Assert.Equal(500, Live(diamonds).value);
            Assert.False(popup.rerollButton.activeSelf);
            popup.PressRerollButton();
            Assert.Equal(500, Live(diamonds).value);

            popup.Close();
            Assert.Equal(105, Health());
        }
    }
}
