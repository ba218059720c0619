/*
 * Exercises the village interface by building each component in code, filling its serialized
 * fields by name with Set, loading a save over an asset library and then driving the component
 * through clicks, gamepad taps, events and engine steps while checking what it displays. Most
 * tests keep one order: assets and popups first, then the loaded save, then scene objects, then an
 * engine run so their start-up code can read the save. Tab and Highlighted wire and read the
 * menu's tab buttons, Level builds a level reused by two hero tests, and Segment and States turn a
 * counter gauge into a letter string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Localization;
using Welnoria.Techtree;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.Ui
{
    /// <summary>The village menu and its tabs, hero views, counters, badges and village popups.</summary>
    public class VillageTests : UiTest
    {
        /// <summary>A tab of the village menu prefab: its handler (hidden) and its tab button.</summary>
        static T Tab<T>(VillageMenuPage page, T handler) where T : VillageMenuTabHandler
        {
            // Every handler starts hidden, so the single active tab seen right after the page is
            // shown proves the page chose it.
            handler.gameObject.SetActive(false);
            // The button is a child of the page named after its handler; its private toggle and
            // handler fields are filled by name, which is what Highlighted later reads back.
            Child<VilageMenuTabButton>(page, handler.name + " tab", b =>
            {
                // The toggle needs an image to colour; its IsOn value is the highlight state the
                // tests check.
                var toggle = b.gameObject.AddComponent<OnOffColorToggle>();
                toggle.TargetImage = b.gameObject.AddComponent<Image>();
                Set(b, "toggle", toggle);
                Set(b, "handler", handler);
            });
            return handler;
        }

        /// <summary>
        /// Looks among the buttons under the handler's parent, the page, and needs exactly one
        /// button bound to the handler, since Single throws on none or several.
        /// </summary>
        static bool Highlighted(VillageMenuTabHandler handler) =>
            handler.transform.parent.GetComponentsInChildren<VilageMenuTabButton>().Single(b => b.Handler == handler).Toggle.IsOn.Value;

        [Fact]
        public void TheVillageMenuShowsOneTabAtATimeAndBadgesWhatIsNew()
        {
            // The ring gives the library an artifact, and the two storage keys below give a skill
            // count of 2 and a new hero, so all three badges start visible.
            var ring = Asset<ArtifactData>("Ring of echoes");
            var library = Library(ring);
            Popups();
            var storage = LoadedSave(library).LocalStorage;
            storage.Set(LocalSaveKey.SKILL_NEW_COUNT, 2);
            storage.Set(LocalSaveKey.NEW_CHARACTER_LIST, new List<string> { "Koro" });
            // Reading Instance is done only for its side effect before the page is shown; the
            // GetType result is discarded.
            MoreMountains.Tools.MMSingleton<NewItemStateManager>.Instance.GetType();

            var prefab = Prefab<VillageMenuPage>();
            Tab(prefab, Child<EquipmentTabHandler>(prefab, "Equipment"));
            var chart = ScriptableObject.CreateInstance<SkillLootSO>();
            chart.CompositeRecipes = new List<SkillCompositeRecipe>();
            // The Skills tab holds a hidden Chart subpage with an empty recipe list; the test
            // later checks that choosing the tab brings it up active and enabled.
            Tab(prefab, Child<SkillTabHandler>(prefab, "Skills", h => Child<SkillChartSubPage>(h, "Chart", c => Set(c, "compositeSkill", chart)).gameObject.SetActive(false)));
            Tab(prefab, SettingTab(prefab));
            // Each badge object is stored in the page field of the same name, so Icon can read it
            // back with Get.
            foreach (var icon in new[] { "newArtifactIcon", "newSkillIcon", "newCharacterIcon" }) Set(prefab, icon, Child<Image>(prefab, icon).gameObject);
            Set(prefab, "inventory", library);
            // Tabs were added as Equipment, Skills, Setting, and that is the order the next and
            // previous calls below walk through.
            var page = (VillageMenuPage)Pages(prefab).ShowPage(PageType.VillageMenuPage);
            var equipment = page.GetComponentInChildren<EquipmentTabHandler>(true);
            var skills = page.GetComponentInChildren<SkillTabHandler>(true);
            var settings = page.GetComponentInChildren<SettingTabHandler>(true);
            GameObject Icon(string name) => (GameObject)Get(page, name);

            // Only Equipment is active after the page opens.
            Assert.Equal((true, false, false), (equipment.gameObject.activeSelf, skills.gameObject.activeSelf, settings.gameObject.activeSelf));
            Assert.True(Highlighted(equipment));
            Assert.True(Icon("newArtifactIcon").activeSelf && Icon("newSkillIcon").activeSelf && Icon("newCharacterIcon").activeSelf);

            // Right moves one tab on, from Equipment to Skills.
            page.OnRightTabButtonClick();
            Assert.Equal((false, true), (equipment.gameObject.activeSelf, skills.gameObject.activeSelf));
            Assert.True(skills.GetComponentInChildren<SkillChartSubPage>().isActiveAndEnabled);
            // The gamepad's east button is bound to the page's tab handler, so a tap moves on from
            // Skills to Setting.
            var pad = InputSystem.AddDevice<Gamepad>();
            var nextTab = new InputAction("Tab", binding: "<Gamepad>/buttonEast");
            nextTab.performed += page.OnTabButtonClick;
            nextTab.Enable();
            Tap(pad.buttonEast);
            Assert.True(settings.gameObject.activeSelf && Highlighted(settings));
            // Left moves back from Setting to Skills.
            page.OnLeftTabButtonClick();
            Assert.True(skills.gameObject.activeSelf && !settings.gameObject.activeSelf);
            // Jumping straight to a tab leaves exactly that tab highlighted and clears the
            // previous one.
            page.SetCurrentTab(VillageMenuTabType.Setting);
            Assert.True(settings.gameObject.activeSelf && Highlighted(settings) && !Highlighted(skills));

            // Clearing the ring's new state hides the artifact badge with no extra refresh call.
            NewItemStateManager.Instance.RemoveNewItemIcon(ring.runtimeClone);
            Assert.False(Icon("newArtifactIcon").activeSelf);
            // Zeroing the stored count is followed by raising the static event, and only then is
            // the skill badge checked.
            storage.Set(LocalSaveKey.SKILL_NEW_COUNT, 0);
            SkillInventorySubPage.NewSkillCountChanged?.Invoke();
            Assert.False(Icon("newSkillIcon").activeSelf);
            // Showing the hero selection subpage clears the new-hero list and hides the character
            // badge.
            Scene<CharacterSelectSubPage>("Characters", c => c.gameObject.SetActive(false)).Show();
            Assert.False(Icon("newCharacterIcon").activeSelf);
            // The default holds one entry, so this passes only if the key is still stored with an
            // empty list, not if it was removed.
            Assert.Empty(storage.Get(LocalSaveKey.NEW_CHARACTER_LIST, new List<string> { "?" }));
        }
    
        /// <summary>A level whose manager spawns the saved hero among Yuri, Koro (locked behind a flag) and Mio.</summary>
        CharacterManager Level(HeroType saved, bool koroOwned)
        {
            // The flag gates Koro: heroes[1] below is Koro, and his isEnable points at this flag.
            var koroFlag = Asset<UIOnOffVariable>("Koro pack");
            Popups();
            var save = LoadedSave(Library(koroFlag));
            // The saved hero is the one the level tries to spawn.
            save.LocalStorage.Set(LocalSaveKey.LAST_SELECTED_HERO_TYPE, saved);
            ((UIOnOffVariable)koroFlag.runtimeClone).IsEnable = koroOwned;
            // Order matters for the tab tests: Yuri, Koro, Mio at indices 0, 1, 2.
            var heroes = Heroes(HeroType.Yuri, HeroType.Koro, HeroType.Mio);
            heroes.heroes[1].isEnable = koroFlag;
            var characters = Scene<CharacterManager>("Characters", c => c.heroSet = heroes);
            Scene<DungeonLevelManager>("Level", l => { });
            // Two frames let the managers start and the level spawn the hero.
            Engine.Run(2);
            return characters;
        }

        [Fact]
        public void ALevelSpawnsTheSavedHero()
        {
            var characters = Level(HeroType.Koro, koroOwned: true);
            Assert.Equal(HeroType.Koro, characters.CurrentHero.Type);
            Assert.Same(characters.CurrentHero.Actor, HeroManager.Instance.Hero);
            Assert.True(characters.CurrentHero.Actor.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// A hero's stats at a given level using the shared EXP table; the level HUD shows them as
        /// 'Lv. 3' for level 2 and 'Lv. 10' with the MAX mark for level 9 against a max level of 9.
        /// </summary>
        static HeroStatsData Levelled(HeroType hero, int level, EXPConfigSO exp) => Asset<HeroStatsData>(hero + " stats", h =>
        {
            Set(h, "heroType", hero);
            Set(h, "currentLevel", level);
            Set(h, "configSO", exp);
        });

        [Fact]
        public void TheHeroTabSwitchesToTheNextSelectableHeroAndTheViewsFollow()
        {
            // Koro's pack is not owned, so the saved Koro gives way to Yuri and the tab skips him.
            var characters = Level(HeroType.Koro, koroOwned: false);
            // With the flag off, the saved Koro is replaced by Yuri.
            Assert.Equal(HeroType.Yuri, characters.CurrentHero.Type);
            var control = Scene<HeroTypeControl>("Hero tab", h => Set(h, "heroSet", characters.heroSet));
            var icon = Scene<HeroIconView>("Icon", v => v.heroIcon = v.gameObject.AddComponent<Image>());
            var name = Scene<HeroNameView>("Name", v => v.heroNameStringEvent = v.gameObject.AddComponent<UnityEngine.Localization.Components.LocalizeStringEvent>());
            // The checker watches Koro, who is locked, so its rope image is expected enabled.
            var rope = Scene<HeroUnlockChecker>("Koro rope", c => (c.HeroTypeToCheck, c.LeoRopeImage) = (HeroType.Koro, c.gameObject.AddComponent<Image>()));
            var health = Scene<HeroStatHUD>("Health", h => (h.text, h.statType) = (h.gameObject.AddComponent<TMPro.TextMeshProUGUI>(), StatTypes.Health));
            var exp = ScriptableObject.CreateInstance<EXPConfigSO>();
            // Max level 9 is what makes Mio's level 9 count as maxed.
            Set(exp, "maxLevel", 9);
            Set(exp, "maxXP", 900L);
            Set(exp, "progressionCurve", AnimationCurve.Linear(0, 0, 1, 1));
            PlayerManager.Instance.PlayerData.heroStatsDatas = new List<HeroStatsData> { Levelled(HeroType.Yuri, 2, exp), Levelled(HeroType.Mio, 9, exp) };
            var userInfo = Scene<UserInfoHUD>("User", u => Set(u, "heroLevelHUD", Child<HeroLevelHUD>(u, "Level", l => (l.levelText, l.maxTextObj) = (l.gameObject.AddComponent<TMPro.TextMeshProUGUI>(), new GameObject("MAX")))));
            var levelHud = (HeroLevelHUD)Get(userInfo, "heroLevelHUD");
            Engine.Run(2);
            Assert.True(rope.LeoRopeImage.enabled);
            Assert.Equal("100", health.text.text);
            Assert.Equal(("Lv. 3", false), (levelHud.levelText.text, levelHud.maxTextObj.activeSelf));

            var pad = InputSystem.AddDevice<Gamepad>();
            var tab = new InputAction("Hero", binding: "<Gamepad>/buttonNorth");
            tab.performed += control.OnTabButtonClick;
            tab.Enable();
            // From Yuri the tab skips locked Koro and lands on Mio; icon, name key, saved last
            // hero and level HUD all follow the switch.
            Tap(pad.buttonNorth);
            Assert.Equal(HeroType.Mio, characters.CurrentHero.Type);
            Assert.Same(characters.heroSet.heroes[2].icon, icon.heroIcon.sprite);
            Assert.Equal("hero.Mio", name.heroNameStringEvent.StringReference.TableEntryReference.Key);
            Assert.Equal(HeroType.Mio, TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.LAST_SELECTED_HERO_TYPE, HeroType.Yuri));
            Assert.Equal(("Lv. 10", true), (levelHud.levelText.text, levelHud.maxTextObj.activeSelf));

            // From Mio, the last index, the tab wraps back to Yuri.
            Tap(pad.buttonNorth);
            Assert.Equal(HeroType.Yuri, characters.CurrentHero.Type);
            // With Mio no longer valid, Yuri is the only selectable hero, and after the loaded
            // event the tab's canvas group sits at alpha 0.
            characters.heroSet.heroes[2].validToSelect = false;
            VillageLevelManager.OnLoaded.OnNext(R3.Unit.Default);
            Assert.Equal(0f, control.GetComponent<CanvasGroup>().alpha);

            // A tab whose set lacks the current hero and holds none selectable leaves the hero as it is.
            var others = ScriptableObject.CreateInstance<HeroCollection>();
            // The slice keeps Koro and Mio: neither is selectable and the current Yuri is absent.
            others.heroes = characters.heroSet.heroes[1..];
            tab.performed += Scene<HeroTypeControl>("Other tab", h => Set(h, "heroSet", others)).OnTabButtonClick;
            // One step lets the new control start before the tap.
            Engine.Step();
            // Both controls now handle the same tap, and neither has another selectable hero, so
            // Yuri stays.
            Tap(pad.buttonNorth);
            Assert.Equal(HeroType.Yuri, characters.CurrentHero.Type);
        }
    
        /// <summary>
        /// A gauge segment with one child object for each of its three states.
        /// </summary>
        static GaugeSegment Segment(string name) => Scene<GaugeSegment>(name, g =>
        {
            foreach (var part in new[] { "availableObject", "insufficientObject", "unavailableObject" }) Set(g, part, Child<Image>(g, part).gameObject);
        });

        static string States(GaugeSegment[] gauge) => string.Concat(gauge.Select(g =>
            ((GameObject)Get(g, "availableObject")).activeSelf ? "A" : ((GameObject)Get(g, "insufficientObject")).activeSelf ? "I" : "U"));

        [Fact]
        public void CurrencyAndCounterHudsShowTheirValuesAndFollowChanges()
        {
            // Starting values: 1234 diamonds, 5 points and 2 keys of a maximum of 3.
            var diamonds = Asset<TechtreeResources>("Diamond", r => r._value = 1234);
            var points = Asset<TechtreeResources>("Unlock points", r => r._value = 5);
            var keys = Asset<CounterVariable>("Dungeon keys", c => { Set(c, "hasMaxValue", true); Set(c, "maxValue", 3); Set(c, "value", 2); });
            var library = Library(diamonds, points, keys);
            LoadedSave(library);
            var diamondHud = Scene<PlayerTechtreeResourceHUD>("Diamonds", h => (h.playerTechtreeResource, h.diamondText) = (diamonds, h.gameObject.AddComponent<TMPro.TextMeshProUGUI>()));
            var pointView = Scene<PlayerUnlockPointView>("Points", v => (v.playerUnlockPoints, v.unlockPointsText) = (points, v.gameObject.AddComponent<Text>()));
            // Four segments against a maximum of 3, so the last always shows as unavailable.
            var gauge = new[] { Segment("1"), Segment("2"), Segment("3"), Segment("4") };
            var keyHud = Scene<CounterHUD>("Keys", h =>
            {
                foreach (var (field, value) in new (string, object)[] { ("dataLibrary", library), ("variable", keys), ("gaugeSegments", gauge), ("text", h.gameObject.AddComponent<TMPro.TextMeshProUGUI>()) })
                    Set(h, field, value);
            });
            // One step lets each HUD read its value.
            Engine.Step();
            var keyText = (TMPro.TMP_Text)Get(keyHud, "text");
            // 1234 shows with a thousands separator; 2 of 3 keys gives AAIU: two available, the
            // third still insufficient, the fourth beyond the maximum.
            Assert.Equal(("1,234", "<color=#A5FF4F>5</color> POINT", "2/3", "AAIU"), (diamondHud.diamondText.text, pointView.unlockPointsText.text, keyText.text, States(gauge)));

            ((TechtreeResources)diamonds.runtimeClone).value = 2000;
            ((TechtreeResources)points.runtimeClone).value = 7;
            ((CounterVariable)keys.runtimeClone).Value = 9;
            // Changing the runtime clones updates every HUD; 9 keys shows as 3/3 and AAAU, capped
            // at the maximum.
            Assert.Equal(("2,000", "<color=#A5FF4F>7</color> POINT", "3/3", "AAAU"), (diamondHud.diamondText.text, pointView.unlockPointsText.text, keyText.text, States(gauge)));

            // Disabling and re-enabling the HUD must not stop it following the counter: 1 key then
            // gives 1/3 and AIIU.
            keyHud.gameObject.SetActive(false);
            keyHud.gameObject.SetActive(true);
            ((CounterVariable)keys.runtimeClone).Value = 1;
            Assert.Equal(("1/3", "AIIU"), (keyText.text, States(gauge)));
        }

        [Fact]
        public void TimedCountersShowRefillsCountdownsAndReadyMarks()
        {
            // All times below are Unix seconds relative to this moment.
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Energy: 3 of 5, one unit every 600 seconds.
            var energy = Asset<AutoRecoveryResources>("Energy", e => (e.maxAmount, e.recoveryPeriod, e._value) = (5, 600, 3));
            var spins = Asset<RenewableCounterVariable>("Free spins", r => (r.refillDuration, r.value) = (3600, new CounterWithDate()));
            var mine = Asset<IdleWorkData>("Mine", w => w.maxRewardDuration = 3600);
            // Smelting runs from 50 seconds ago to 50 seconds ahead; it is used only by the
            // progress HUD call at the end.
            var smelting = Asset<BuildingWork>("Smelting", w => (w.startTime, w.endTime) = (now - 50, now + 50));
            // The spins text format is '{0} left', filled with the counter.
            var spinsLeft = Asset<UILocalization>("Spins left", l => l.localizedData.Add(new Localization.LocalizedData { localizedString = "{0} left" }));
            var library = Library(energy, spins, mine, smelting);
            LoadedSave(library);
            // Registers the 'energy' format '{0}/{1}' that the recovery HUD looks up through its
            // format key.
            Texts(("energy", "{0}/{1}"));
            ((AutoRecoveryResources)energy.runtimeClone).lastTimeAdded = now - 700;
            var energyHud = Scene<PlayerEnergyHUD>("Energy", h => (h.playerEnergy, h.energyText, h.remainTimeToRecover) = (energy, h.gameObject.AddComponent<Text>(), Child<Text>(h, "Time")));
            var recovery = Scene<AutoRecoveryHUD>("Recovery", h => (h.TargetCounter, h.CounterFormatTextKey, h.CounterText, h.RemainTimeToRecoverText) = (energy, "energy", h.gameObject.AddComponent<Text>(), Child<Text>(h, "Time")));
            var spinHud = Scene<RenewableCounterHUD>("Spins", h => (h.dataLibrary, h.counter, h.counterLocalization, h.counterText) = (library, spins, spinsLeft, h.gameObject.AddComponent<Text>()));
            var spinReady = new GameObject("Spin ready");
            Scene<RenewableCounterChecker>("Spin check", c => (c.targetRenewableCounters, c.targetToggleObject) = (new List<RenewableCounterVariable> { spins }, spinReady));
            var mineReady = new GameObject("Mine full");
            Scene<IdleWorkChecker>("Mine check", c => (c.targetIdleWork, c.targetToggleObject) = (mine, mineReady));
            // Just over a second, so time-based refreshes have a chance to run.
            Engine.RunSeconds(1.1f);

            // Worked out: 700 seconds since the last gain against a 600-second period adds one
            // unit, 3 to 4 of 5, and leaves 600 - 100 = 500 seconds, about 08:20 minus the run
            // time, so minutes start with 08.
            Assert.Equal("4/5", energyHud.energyText.text);
            Assert.StartsWith("08:", energyHud.remainTimeToRecover.text);
            Assert.Equal("4/5", recovery.CounterText.text);
            // The same remaining time, shown with an hours field.
            Assert.StartsWith("00:08:", recovery.RemainTimeToRecoverText.text);
            // The fresh spins counter shows 0 left while its ready mark is on; before its start
            // time is moved to now, the mine counts as full.
            Assert.Equal("0 left", spinHud.counterText.text);
            Assert.True(spinReady.activeSelf && mineReady.activeSelf);

            ((IdleWorkData)mine.runtimeClone).startTime = now;
            ((RenewableCounterVariable)spins.runtimeClone).value = new CounterWithDate { counter = 2, createAt = now };
            // One step picks up both changes: the spin text reads 2, the mine is no longer full,
            // and the spin mark stays on.
            Engine.Step();
            Assert.Equal("2 left", spinHud.counterText.text);
            Assert.False(mineReady.activeSelf);
            Assert.True(spinReady.activeSelf);

            var progress = Scene<BuildingWorkProgressHUD>("Work", h => (h.amountText, h.outlineGo) = (h.gameObject.AddComponent<TMPro.TextMeshProUGUI>(), new GameObject("Done")));
            // 3 of 10 shows as 3/10 with the done outline hidden.
            progress.UpdateHUD((BuildingWork)smelting.runtimeClone, 3, 10);
            Assert.Equal(("3/10", false), (progress.amountText.text, progress.outlineGo.activeSelf));
        }
    
        [Fact]
        public void TheMenuMarkWaitsForPopupsToCloseThenShowsWhileAnythingIsNew()
        {
            // A weapon the equipment count treats as new, which gives the menu mark something to
            // show.
            var sword = Asset<EquipmentData>("Sword", e => e.targetEquipID = EquipmentTypeTarget.Weapon);
            Popups(PopupPrefab<BasePopup>(PopupType.RewardPopup));
            LoadedSave(Library(sword));
            NewItemStateManager.Instance.UpdateAllEquipmentCounts();
            // While the reward popup is open the mark stays hidden, even after three frames.
            PopupManager.OpenPopup(PopupType.RewardPopup);
            var badge = new GameObject("NEW");
            badge.SetActive(false);
            Scene<NewMenuMark>("Menu button", m => Set(m, "newMenuMark", badge));
            Engine.Run(3);
            Assert.False(badge.activeSelf);

            // Closing the popup lets the mark show; clearing the sword's new state hides it again.
            PopupManager.ClosePopup(PopupType.RewardPopup);
            Engine.Step();
            Assert.True(badge.activeSelf);
            NewItemStateManager.Instance.RemoveNewItemIcon(sword.runtimeClone);
            Engine.Step();
            Assert.False(badge.activeSelf);
        }

        [Fact]
        public void AnUnlockFeedbackShowsTheHeroPopupWhichFadesAwayAndGivesFocusBack()
        {
            // The event system is kept to check where focus goes after the popup.
            var events = Events();
            var prefab = PopupPrefab<CharacterUnlockPopup>(PopupType.CharacterUnlockPopup);
            // The popup prefab gets a canvas group for its fade.
            prefab.gameObject.AddComponent<CanvasGroup>();
            var art = new SerializableDictionary<HeroType, GameObject>();
            // One art child per hero, keyed by hero, so the popup can show only the unlocked one.
            foreach (var hero in new[] { HeroType.Yuri, HeroType.Koro }) art[hero] = Child<Image>(prefab, hero.ToString()).gameObject;
            Set(prefab, "_unlockedCharacterDic", art);
            Popups(prefab);
            var koroPack = Asset<UIOnOffVariable>("Koro pack");
            LoadedSave(Library(koroPack));
            var heroes = Heroes(HeroType.Yuri, HeroType.Koro);
            heroes.heroes[1].isEnable = koroPack;
            Scene<CharacterManager>("Characters", c => c.heroSet = heroes);
            var village = new GameObject("Village").AddComponent<Button>();
            // The village button holds focus before the popup opens and should get it back
            // afterwards.
            events.SetSelectedGameObject(village.gameObject);
            // A feedback player whose only feedback is the unlock popup for Koro.
            var player = Scene<MoreMountains.Feedbacks.MMF_Player>("Unlock", p => p.FeedbacksList.Add(new Feedbacks.Fireball.Popup.FeedbackUnlockCharacterPopup { type = HeroType.Koro }));

            // Playing opens the popup with only Koro's art, records Koro as new and turns on
            // Koro's pack flag.
            player.PlayFeedbacks();
            var popup = (CharacterUnlockPopup)PopupManager.GetPopup(PopupType.CharacterUnlockPopup);
            Assert.True(popup.IsOpen);
            Assert.Equal((false, true), (popup.transform.Find("Yuri").gameObject.activeSelf, popup.transform.Find("Koro").gameObject.activeSelf));
            Assert.Equal(new List<string> { "Koro" }, TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.NEW_CHARACTER_LIST, new List<string>()));
            Assert.True(koroPack.IsEnable);
            // 4.5 seconds is enough for the popup to fade and close and for focus to return to the
            // village button.
            Engine.RunSeconds(4.5f);
            Assert.False(popup.IsOpen);
            Assert.Same(village.gameObject, events.currentSelectedGameObject);

            // Shown once: the feedback does not open it again for a hero already in the list.
            player.PlayFeedbacks();
            Assert.False(popup.IsOpen);
        }

        [Fact]
        public void TheNpcPopupShowsTheNpcTextsOrQuestionMarks()
        {
            // The ability is an empty localized string, and the popup shows it as ???.
            var smith = Asset<NpcData>("Smith", n => (n.npcTitle, n.npcDesc, n.npcAbility) = (new UnityEngine.Localization.LocalizedString("UI", "Smith"), new UnityEngine.Localization.LocalizedString("UI", "Forges gear"), new UnityEngine.Localization.LocalizedString()));
            var library = Library(smith);
            var prefab = PopupPrefab<NPCInfoPopup>(PopupType.NpcInfoPopup);
            (prefab.dataLibrary, prefab.title, prefab.desc, prefab.ability) = (library, Child<Text>(prefab, "Title"), Child<Text>(prefab, "Desc"), Child<Text>(prefab, "Ability"));
            Popups(prefab);
            LoadedSave(library);

            var npc = (NpcData)smith.runtimeClone;
            // SetUp takes the runtime clone by ref inside the open callback, before the texts are
            // read.
            var popup = (NPCInfoPopup)PopupManager.OpenPopup(PopupType.NpcInfoPopup, p => ((NPCInfoPopup)p).SetUp(ref npc));
            Assert.Equal(("Smith", "Forges gear", "???"), (popup.title.text, popup.desc.text, popup.ability.text));
        }

        [Fact]
        public void TheTutorialSpotlightHighlightsItsTargetAndPassesTheClickOn()
        {
            // A tutorial panel with a dim image and a spotlight that has a holder, a highlight and
            // a button.
            var panel = Scene<TutorialPanel>("Tutorial panel", p =>
            {
                p.gameObject.AddComponent<CanvasGroup>();
                p.panel = Child<Abu.TutorialFadeImage>(p, "Dim");
                p.tutorialHighlight = Child<TutorialHighlighter>(p, "Spot", h =>
                {
                    h.highlightHolder = h.gameObject.AddComponent<RectTransform>();
                    h.highlight = h.gameObject.AddComponent<Abu.TutorialHighlight>();
                    h.button = Child<Button>(h, "Spot button");
                });
            });
            var menu = new GameObject("HUD");
            // The target sits at the path HUD/Shop on the UI layer and is 80 by 40, the size the
            // spotlight copies.
            var shop = new GameObject("Shop", typeof(RectTransform)).AddComponent<Button>();
            shop.transform.SetParent(menu.transform);
            shop.gameObject.layer = LayerMask.NameToLayer("UI");
            ((RectTransform)shop.transform).sizeDelta = new Vector2(80, 40);
            int clicks = 0;
            shop.onClick.AddListener(() => clicks++);
            // The step finds its target by the path of object names.
            var highlighter = Scene<Highlighter>("Step", h => h.targetPath = "HUD/Shop");

            // Highlighting stops tutorial updates, shows the dim and highlight, and sizes the
            // holder to the target.
            highlighter.Hightlight();
            Assert.False(TutorialManager.updatePermitted);
            Assert.True(panel.panel.gameObject.activeSelf && panel.tutorialHighlight.highlight.enabled);
            Assert.Equal(new Vector2(80, 40), panel.tutorialHighlight.highlightHolder.sizeDelta);

            // A click on the spotlight button is passed on once to the shop, then tutorial updates
            // resume and the dim is hidden.
            panel.GetHighlightButton().onClick.Invoke();
            Assert.Equal(1, clicks);
            Assert.True(TutorialManager.updatePermitted);
            Assert.False(panel.panel.gameObject.activeSelf);
        }
    }
}
