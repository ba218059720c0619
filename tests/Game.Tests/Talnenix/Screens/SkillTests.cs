/*
 * Checks the level-up skill choice, the level-up stat notice, the skill chart, the equipped-skill
 * HUD and the skill unlock list. Each test builds its popup or page in code and wires private
 * fields by name with Set. It creates the save manager before anything reads the data library, and
 * only then drives hero experience, key presses or button handlers. Results are read from the
 * runtime copies of the assets, from popups looked up through PopupManager, and from the hero's
 * skill handler.
 */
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
using MoreMountains.Tools;
using Welnoria;
using Welnoria.Localization;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.Screens
{
    /// <summary>The level-up skill choice, the level-up notice, the skill chart, skill HUDs.</summary>
    public class SkillTests : ScreenTest
    {
        /// <summary>
        /// The skill choice popup: a slot prefab with a button and a title, a grid for the slots, a
        /// reroll button object named "Reroll", and a reroll price config that reads the diamonds
        /// from the given library.
        /// </summary>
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
        public void ALevelUpOffersSkillsRerollsFreeThenForDiamondsAndAPickedSlotIsEquipped()
        {
            var diamonds = Currency("Diamond", 1200);
            var save = Save(new DataObject[] { diamonds });
            var skills = new[] { Skill(HeroSkillType.Archer), Skill(HeroSkillType.Cleric), Skill(HeroSkillType.Scout), Skill(HeroSkillType.Sage) };
            Popups(NewSkillPrefab(save.GetDataLibrary(TALNENIXDataType.TALNENIX), diamonds));
            var hero = Hero(Loot(skills));

            hero.runtimeExp.AddXP(150);
            // One frame runs before the popup is looked up.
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
    
        /// <summary>
        /// Stat loot for Yuri with a single health result that adds `gain`, under one weight entry
        /// of 1.
        /// </summary>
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
            // The player manager gets the data library and the player data, whose only stats entry
            // is Yuri's.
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
    
        [Fact]
        public void TheChartKeyOpensTheSkillChartWithOneCellPerRecipeLockedUntilItsSkillsAreUnlocked()
        {
            var save = Save(new DataObject[0]);
            save.LocalStorage.Set(LocalSaveKey.SKILL_CHART_POPUP_UNLOCKED_SKILL_LIST, new List<HeroSkillType> { HeroSkillType.Archer });
            var (archer, cleric, sage) = (Skill(HeroSkillType.Archer), Skill(HeroSkillType.Cleric), Skill(HeroSkillType.Sage));
            var chart = Loot(archer, cleric);
            chart.CompositeRecipes.Add(new SkillCompositeRecipe(new List<HeroSkillType> { HeroSkillType.Archer, HeroSkillType.Cleric }, 3, sage));
            var popup = PopupPrefab<SkillChartPopup>(PopupType.SkillChartPopup);
            var root = Child<Transform>(popup, "Root");
            // Two cells for a single recipe, so the test can check that an unused cell is hidden.
            foreach (var name in new[] { "Cell 1", "Cell 2" })
            {
                var cell = Child<SkillChartSlot>(root, name);
                foreach (var part in new[] { "skill1", "skill2", "resultSkill" })
                {
                    // Each cell has an icon and a lock overlay for both ingredient skills and for
                    // the result skill.
                    Set(cell, part + "Icon", Child<Image>(cell, part));
                    Set(cell, part + "LockOverlay", Child<Transform>(cell, part + " lock").gameObject);
                }
            }
            Set(popup, "root", root.gameObject);
            Set(popup, "compositeSkill", chart);
            Popups(popup);
            var input = Scene<TALNENIXInputManager>();

            Press(Key("tab", input.OnOpenSkillChart));

            var shown = PopupManager.GetPopup(PopupType.SkillChartPopup);
            Assert.True(shown.IsOpen);
            var cells = shown.GetComponentsInChildren<SkillChartSlot>(true);
            Assert.True(cells[0].gameObject.activeSelf);
            Assert.False(cells[1].gameObject.activeSelf);
            Assert.Equal(new[] { archer.icon, cleric.icon, sage.icon }, cells[0].GetComponentsInChildren<Image>().Select(i => i.sprite));
            Assert.Equal(new[] { false, true, true }, new[] { "skill1 lock", "skill2 lock", "resultSkill lock" }.Select(n => cells[0].transform.Find(n).gameObject.activeSelf));
        }
    
        [Fact]
        public void EquippingSkillsRebuildsTheSkillBarShowsTheLevelUpBannerAndCentresTheCastIcons()
        {
            var (levelUp, legend) = (Asset<UILocalization>("Level up"), Asset<UILocalization>("Legend"));
            Save(new DataObject[] { levelUp, legend });
            var hero = Hero();
            var slot = Prefab<EquippedSkillSlot>("Slot");
            slot.icon = Child<Image>(slot);
            slot.progress = Child<MMProgressBar>(slot);
            slot.levelText = Child<Text>(slot);
            var display = Scene<WduEquippedSkillDisplay>(d => { d.slotPrefab = slot; d.skillParent = d.transform; });
            var banner = Scene<SkillLevelUpEvent>(b =>
            {
                b.CanvasGroup = b.gameObject.AddComponent<CanvasGroup>();
                b.LevelUpText = Child<Text>(b);
                b.TextPanelImage = Child<Image>(b);
                // A material with a null shader, enough to fill the banner's rainbow material
                // field.
                b.RainbowMaterial = new Material((Shader)null);
                (b.LevelUpLocalization, b.LegendLocalization) = (levelUp, legend);
            });
            Scene<SkillIconHUDGridLayout>(g => g.SkillHandler = hero.skillHandler);
            Scene<TALNENIXInputManager>();
            // The hero is started before any skill is equipped.
            CharacterManager.Instance.StartHero();

            HeroSkillLootManager.Instance.EquipSkill(hero, Skill(HeroSkillType.Archer, 2, cast: true));
            HeroSkillLootManager.Instance.EquipSkill(hero, Skill(HeroSkillType.Cleric, 4, cast: true));
            Engine.Step();

            Assert.Equal(new[] { "Lv.2", "Lv.4" }, display.slotContainer.Select(s => s.levelText.text));
            Assert.Equal(hero.skillHandler.equippedSkills[1].skillSo.icon, display.slotContainer[1].icon.sprite);
            Assert.Equal($"Cleric_4 {levelUp.initialGuid} {legend.initialGuid}  ", banner.LevelUpText.text);
            Assert.Equal(banner.LegendSkill_Color, banner.LevelUpText.color);
            var bars = hero.skillHandler.equippedSkills.Select(s => s.SkillIconHUD).ToList();
            // If the check fails, the message lists each icon's visibility, its sprite and whether
            // its foreground is enabled.
            Assert.True(bars.All(b => b.IsVisible && b.foreground.sprite != null), string.Join(",", bars.Select(b => $"{b.IsVisible} {b.foreground.sprite} {b.foreground.enabled}")));
            // Positions are rounded to three decimals before they are compared.
            Assert.Equal(new[] { -6.2f, 6.2f }, bars.Select(b => (float)System.Math.Round(b.transform.localPosition.x, 3)));
        }
    
        /// <summary>
        /// An unlockable skill with the given guid, a gold cost to unlock it, and one level-up
        /// action with its own gold cost.
        /// </summary>
        static SkillUnlockData Unlockable(string guid, TechtreeResources gold, int unlock, int levelUp) => Asset<SkillUnlockData>(null, d =>
        {
            d.guid = guid;
            d.UnlockAction.cost = new SkillUnlockData.ActionCost { resource = gold, amount = unlock };
            d.LevelUpActions.Add(new SkillUnlockData.LevelUpAction { cost = new SkillUnlockData.ActionCost { resource = gold, amount = levelUp } });
        });

        /// <summary>
        /// A skill card with a lock object named "Lock" and a level label.
        /// </summary>
        static SkillUnlockInfo Card(Component parent, string name)
        {
            var info = Child<SkillUnlockInfo>(parent, name);
            Set(info, "lockObject", Child<Transform>(info, "Lock").gameObject);
            Set(info, "levelText", Child<TextMeshProUGUI>(info));
            return info;
        }

        [Fact]
        public void TheSkillListPaysToUnlockAndLevelTheFocusedSkillAndShowsTheResultCards()
        {
            var gold = Currency("Gold", 100);
            var (first, second) = (Unlockable("1", gold, 40, 30), Unlockable("2", gold, 500, 30));
            var library = Save(new DataObject[] { gold, first, second }).GetDataLibrary(TALNENIXDataType.TALNENIX);
            var unlocked = PopupPrefab<SkillUnlockResultPopup>(PopupType.SkillUnlockResultPopup);
            Set(unlocked, "_info", Card(unlocked, "Info"));
            var enhanced = PopupPrefab<SkillEnhanceResultPopup>(PopupType.SkillEnhanceResultPopup);
            Set(enhanced, "_info", Card(enhanced, "Info"));
            Popups(unlocked, enhanced);
            var row = Engine.NewPrefab("Row", typeof(RectTransform), typeof(SkillUnlockInfoHolderSlot)).GetComponent<SkillUnlockInfoHolderSlot>();
            ((RectTransform)row.transform).sizeDelta = new Vector2(200, 100);
            for (int i = 0; i < 2; i++)
            {
                var slot = Child<SkillUnlockInfoSlot>(row, "Slot " + i);
                Set(slot, "root", slot.gameObject);
                Set(slot, "info", Card(slot, "Card"));
                row.SlotList.Add(slot);
            }
            var scrollerObject = new GameObject("Scroller", typeof(RectTransform));
            ((RectTransform)scrollerObject.transform).sizeDelta = new Vector2(200, 400);
            // The scroller stays inactive while its controller is added, so slotPrefab is set
            // before the controller wakes.
            scrollerObject.SetActive(false);
            Set(scrollerObject.AddComponent<SkillUnlockInfoHolderScrollController>(), "slotPrefab", row);
            var page = Scene<SkillInventorySubPage>(p =>
            {
                Set(p, "dataLibrary", library);
                Set(p, "scrollController", scrollerObject.GetComponent<SkillUnlockInfoHolderScrollController>());
                Set(p, "unlockButton", Child<Transform>(p, "Unlock").gameObject);
                Set(p, "levelUpButton", Child<Transform>(p, "Level up").gameObject);
                // The scroller is activated inside the page's setup, so it wakes before the page
                // itself is activated.
                scrollerObject.SetActive(true);
            });

            page.Show();
            // Two frames run before the rows are read.
            Engine.Run(2);
            var cards = scrollerObject.GetComponentInChildren<SkillUnlockInfoHolderSlot>().SlotList.Select(s => s.Info).ToList();
            Assert.Equal(new[] { Live(first), Live(second) }, cards.Select(c => c.Data));
            Assert.True(cards.All(c => c.LockObject.activeSelf));
            // While the focused skill is locked, the unlock button is shown.
            Assert.True(page.transform.Find("Unlock").gameObject.activeSelf);

            page.OnUnlockButtonClicked();
            Assert.Equal(60, Live(gold).value);
            var result = (SkillUnlockResultPopup)PopupManager.GetPopup(PopupType.SkillUnlockResultPopup);
            Assert.True(result.IsOpen);
            Assert.Equal(("Lv. 1", false), (result.Info.LevelText.text, result.Info.LockObject.activeSelf));
            Assert.True(page.transform.Find("Level up").gameObject.activeSelf);

            page.OnLevelUpButtonClicked();
            Assert.Equal((30, 1), (Live(gold).value, Live(first).Level));
            Assert.Equal("Lv. 2", ((SkillEnhanceResultPopup)PopupManager.GetPopup(PopupType.SkillEnhanceResultPopup)).Info.LevelText.text);
        }
    }
}
