using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.UiB
{
    /// <summary>ui.md 2I: the infinity entry page, run buff slot machine, result popup pages and leaderboard.</summary>
    public class InfinityTests : UiBTest
    {
        /// <summary>The infinity dungeon scene's manager on an empty map with one difficulty, started with the hero.</summary>
        static InfinityDungeonManager InfinityRun()
        {
            var config = ScriptableObject.CreateInstance<InfinityModeConfig>();
            config.Map = ScriptableObject.CreateInstance<MapChunkData>();
            config.Map.BossSpawnerData = new BossSpawnerData();
            config.Map.GroundBaseSprites.Add(NewSprite());
            Scene<TALNENIX.World.DungeonFloorLoader>(f => f.target = f.gameObject.AddComponent<SpriteRenderer>());
            config.DifficultyConfig = new InfinityModeDifficultyConfig { DifficultyMetaList = new List<InfinityModeDifficultyMeta> { new InfinityModeDifficultyMeta() } };
            config.PlayRewardConfig = ScriptableObject.CreateInstance<InfinityModePlayRewardConfig>();
            var run = Scene<InfinityDungeonManager>(m => m.Config = config);
            Engine.Run(2);
            return run;
        }

        static InfinityModeSlotMachinePopup SlotMachinePrefab(DataLibrary library, TechtreeResources diamonds, params int[] rerollPrices)
        {
            var popup = PopupPrefab<InfinityModeSlotMachinePopup>(PopupType.InfinityModeSlotMachinePopup);
            var config = ScriptableObject.CreateInstance<InfinityModeSlotMachineConfig>();
            config.RerollPriceConfig = rerollPrices.Select(price =>
                Set(Set(Set(ScriptableObject.CreateInstance<InfinityModeSlotMachinePriceConfig>(), "dataLibrary", library), "resource", diamonds), "cost", price)).ToArray();
            Set(popup, "_config", config);
            Set(popup, "_playableDirector", popup.gameObject.AddComponent<UnityEngine.Playables.PlayableDirector>());
            Set(popup, "resultEffects", new GameObject[0]);
            Set(popup, "_instanceEnhanceDatas", AttackBuffs(3));
            Set(popup, "slotMachineControllers", Enumerable.Range(0, 3).Select(_ => Reel<InfinityModeSlotMachineController>(popup, typeof(InfinityModeSlotMachineView))).ToArray());
            foreach (var button in new[] { "spinButton", "resultButton", "rerollButton", "skipButton" }) Set(popup, button, Child<Transform>(popup, button).gameObject);
            (popup.spinTimeline, popup.smallTimeline, popup.mediumTimeline, popup.bigTimeline) = (Timeline(1), Timeline(2), Timeline(2), Timeline(2));
            Set(Set(Set(popup, "tripleBuff", 0.3f), "doubleBuff", 0.2f), "singleBuff", 0.1f);
            return popup;
        }

        [Fact]
        public void TheEntryPageStopsInputWhileTheInfinityDungeonLoads()
        {
            Popups();
            var page = Prefab<InfinityModeEntryPage>();
            var sub = Child<InfinityModeEntrySubPage>(page);
            Set(sub, "canvasGroup", sub.gameObject.AddComponent<CanvasGroup>());
            Set(page, "subPage", sub);
            Set(page, "inputActionTrigger", Child<InputActionTrigger>(page));
            var shown = (InfinityModeEntryPage)Pages(page).ShowPage(PageType.InfinityModeEntryPage);
            var entry = shown.GetComponentInChildren<InfinityModeEntrySubPage>();
            Assert.True(entry.gameObject.activeSelf);

            entry.OnEnterButtonClicked();
            Assert.False(entry.CanvasGroup.interactable);
            Assert.False(shown.GetComponentInChildren<InputActionTrigger>().enabled);
            Engine.Step();
            Assert.Equal(SceneNavigatorKey.INFINITY_DUNGEON, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheRunStartsWithTheSlotMachineWhoseSavedResultRerollsForDiamondsAndBuffsTheHeroOnClose()
        {
            var diamonds = Currency("Diamond", 500);
            var save = Save(new DataObject[] { diamonds }, dungeonAssets: new DataObject[0]);
            Popups(SlotMachinePrefab(save.GetDataLibrary(TALNENIXDataType.TALNENIX), diamonds, 300, 400, 500));
            var hero = Hero();
            Scene<InstanceEnhanceManager>();
            InfinityRun();
            var popup = (InfinityModeSlotMachinePopup)PopupManager.GetPopup(PopupType.InfinityModeSlotMachinePopup);
            List<int> Saved() => save.LocalStorage.Get(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST, new List<int>());
            Assert.True(popup.IsOpen);

            popup.SpinButtonPerformed(default);
            RunRealtime(8);
            var first = Saved();
            Assert.Equal(3, first.Count);
            Assert.True(popup.transform.Find("rerollButton").gameObject.activeSelf);
            popup.RerollButtonPerformed(default);
            RunRealtime(8);
            Assert.Equal(200, Live(diamonds).value);
            Assert.Equal(3, Saved().Count);
            Assert.False(popup.transform.Find("rerollButton").gameObject.activeSelf);

            popup.Close();
            Assert.False(popup.IsOpen);
            Assert.Equal(1.3f, hero.runtimeStats.Records[Constant.HeroStat.ATTACK_POWER_DEF_ID].GetValue(), 3);
        }
    }
}
