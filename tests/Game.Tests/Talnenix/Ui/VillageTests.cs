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
using Xunit;

namespace Game.Tests.Talnenix.Ui
{
    /// <summary>ui.md 2C: the village menu and its tabs, hero views, counters, badges and village popups.</summary>
    public class VillageTests : UiTest
    {
        /// <summary>A tab of the village menu prefab: its handler (hidden) and its tab button.</summary>
        static T Tab<T>(VillageMenuPage page, T handler) where T : VillageMenuTabHandler
        {
            handler.gameObject.SetActive(false);
            Child<VilageMenuTabButton>(page, handler.name + " tab", b =>
            {
                var toggle = b.gameObject.AddComponent<OnOffColorToggle>();
                toggle.TargetImage = b.gameObject.AddComponent<Image>();
                Set(b, "toggle", toggle);
                Set(b, "handler", handler);
            });
            return handler;
        }

        static bool Highlighted(VillageMenuTabHandler handler) =>
            handler.transform.parent.GetComponentsInChildren<VilageMenuTabButton>().Single(b => b.Handler == handler).Toggle.IsOn.Value;

        [Fact]
        public void TheVillageMenuShowsOneTabAtATimeAndBadgesWhatIsNew()
        {
            var ring = Asset<ArtifactData>("Ring of echoes");
            var library = Library(ring);
            Popups();
            var storage = LoadedSave(library).LocalStorage;
            storage.Set(LocalSaveKey.SKILL_NEW_COUNT, 2);
            storage.Set(LocalSaveKey.NEW_CHARACTER_LIST, new List<string> { "Koro" });
            MoreMountains.Tools.MMSingleton<NewItemStateManager>.Instance.GetType();

            var prefab = Prefab<VillageMenuPage>();
            Tab(prefab, Child<EquipmentTabHandler>(prefab, "Equipment"));
            var chart = ScriptableObject.CreateInstance<SkillLootSO>();
            chart.CompositeRecipes = new List<SkillCompositeRecipe>();
            Tab(prefab, Child<SkillTabHandler>(prefab, "Skills", h => Child<SkillChartSubPage>(h, "Chart", c => Set(c, "compositeSkill", chart)).gameObject.SetActive(false)));
            Tab(prefab, SettingTab(prefab));
            foreach (var icon in new[] { "newArtifactIcon", "newSkillIcon", "newCharacterIcon" }) Set(prefab, icon, Child<Image>(prefab, icon).gameObject);
            Set(prefab, "inventory", library);
            var page = (VillageMenuPage)Pages(prefab).ShowPage(PageType.VillageMenuPage);
            var equipment = page.GetComponentInChildren<EquipmentTabHandler>(true);
            var skills = page.GetComponentInChildren<SkillTabHandler>(true);
            var settings = page.GetComponentInChildren<SettingTabHandler>(true);
            GameObject Icon(string name) => (GameObject)Get(page, name);

            Assert.Equal((true, false, false), (equipment.gameObject.activeSelf, skills.gameObject.activeSelf, settings.gameObject.activeSelf));
            Assert.True(Highlighted(equipment));
            Assert.True(Icon("newArtifactIcon").activeSelf && Icon("newSkillIcon").activeSelf && Icon("newCharacterIcon").activeSelf);

            page.OnRightTabButtonClick();
            Assert.Equal((false, true), (equipment.gameObject.activeSelf, skills.gameObject.activeSelf));
            Assert.True(skills.GetComponentInChildren<SkillChartSubPage>().isActiveAndEnabled);
            var pad = InputSystem.AddDevice<Gamepad>();
            var nextTab = new InputAction("Tab", binding: "<Gamepad>/buttonEast");
            nextTab.performed += page.OnTabButtonClick;
            nextTab.Enable();
            Tap(pad.buttonEast);
            Assert.True(settings.gameObject.activeSelf && Highlighted(settings));
            page.OnLeftTabButtonClick();
            Assert.True(skills.gameObject.activeSelf && !settings.gameObject.activeSelf);
            page.SetCurrentTab(VillageMenuTabType.Setting);
            Assert.True(settings.gameObject.activeSelf && Highlighted(settings) && !Highlighted(skills));

            NewItemStateManager.Instance.RemoveNewItemIcon(ring.runtimeClone);
            Assert.False(Icon("newArtifactIcon").activeSelf);
            storage.Set(LocalSaveKey.SKILL_NEW_COUNT, 0);
            SkillInventorySubPage.NewSkillCountChanged?.Invoke();
            Assert.False(Icon("newSkillIcon").activeSelf);
            Scene<CharacterSelectSubPage>("Characters", c => c.gameObject.SetActive(false)).Show();
            Assert.False(Icon("newCharacterIcon").activeSelf);
            Assert.Empty(storage.Get(LocalSaveKey.NEW_CHARACTER_LIST, new List<string> { "?" }));
        }
    }
}
