/*
 * Tests of the infinity mode screens. They assemble popup and page prefabs in code, wire their
 * serialized fields by name, then drive them through button handlers and real-time frames.
 * InfinityRun starts the infinity dungeon on an almost empty map and is shared by every run test.
 * EndedRun plays one short run that ends in the hero's death and hands back the result popup with
 * whichever pages the caller attached. The setup order matters: Save and the popup prefabs come
 * before Hero, and Hero comes before InfinityRun, so that the dungeon manager finds all of them
 * when it wakes.
 */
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

namespace Game.Tests.Talnenix.Screens
{
    /// <summary>The infinity entry page, run buff slot machine, result popup pages and leaderboard.</summary>
    public class InfinityTests : ScreenTest
    {
        /// <summary>The infinity dungeon scene's manager on an empty map with one difficulty, started with the hero.</summary>
        static InfinityDungeonManager InfinityRun()
        {
            // The config is built fully before the manager is created, because Scene sets Config
            // before the object wakes. There is one difficulty entry and a new, empty boss
            // spawner.
            var config = ScriptableObject.CreateInstance<InfinityModeConfig>();
            config.Map = ScriptableObject.CreateInstance<MapChunkData>();
            config.Map.BossSpawnerData = new BossSpawnerData();
            config.Map.GroundBaseSprites.Add(NewSprite());
            // The floor loader draws the map's one ground sprite onto a SpriteRenderer on its own
            // object.
            Scene<TALNENIX.World.DungeonFloorLoader>(f => f.target = f.gameObject.AddComponent<SpriteRenderer>());
            config.DifficultyConfig = new InfinityModeDifficultyConfig { DifficultyMetaList = new List<InfinityModeDifficultyMeta> { new InfinityModeDifficultyMeta() } };
            config.PlayRewardConfig = ScriptableObject.CreateInstance<InfinityModePlayRewardConfig>();
            var run = Scene<InfinityDungeonManager>(m => m.Config = config);
            Engine.Run(2);
            return run;
        }

        /// <summary>
        /// One reroll price config is built per price given, each charging the given diamonds from
        /// the given library. The three rates tripleBuff, doubleBuff and singleBuff decide how much
        /// a spin's result buffs.
        /// </summary>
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
            // Three reels, each made up of a controller and its view.
            Set(popup, "slotMachineControllers", Enumerable.Range(0, 3).Select(_ => Reel<InfinityModeSlotMachineController>(popup, typeof(InfinityModeSlotMachineView))).ToArray());
            // The buttons are looked up as children by these exact names, and the tests later find
            // them again with transform.Find.
            foreach (var button in new[] { "spinButton", "resultButton", "rerollButton", "skipButton" }) Set(popup, button, Child<Transform>(popup, button).gameObject);
            (popup.spinTimeline, popup.smallTimeline, popup.mediumTimeline, popup.bigTimeline) = (Timeline(1), Timeline(2), Timeline(2), Timeline(2));
            Set(Set(Set(popup, "tripleBuff", 0.3f), "doubleBuff", 0.2f), "singleBuff", 0.1f);
            return popup;
        }

        [Fact]
        public void TheEntryPageStopsInputWhileTheInfinityDungeonLoads()
        {
            // No popups are registered, so only the page prefab is wired here.
            Popups();
            var page = Prefab<InfinityModeEntryPage>();
            var sub = Child<InfinityModeEntrySubPage>(page);
            Set(sub, "canvasGroup", sub.gameObject.AddComponent<CanvasGroup>());
            Set(page, "subPage", sub);
            Set(page, "inputActionTrigger", Child<InputActionTrigger>(page));
            var shown = (InfinityModeEntryPage)Pages(page).ShowPage(PageType.InfinityModeEntryPage);
            var entry = shown.GetComponentInChildren<InfinityModeEntrySubPage>();
            Assert.True(entry.gameObject.activeSelf);

            // Input must be shut off as soon as the click happens, before any frame runs; the
            // scene switch is only checked after one step.
            entry.OnEnterButtonClicked();
            Assert.False(entry.CanvasGroup.interactable);
            Assert.False(shown.GetComponentInChildren<InputActionTrigger>().enabled);
            Engine.Step();
            Assert.Equal(SceneNavigatorKey.INFINITY_DUNGEON, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheRunStartsWithTheSlotMachineWhoseSavedResultRerollsForDiamondsAndBuffsTheHeroOnClose()
        {
            // 500 diamonds against reroll prices of 300, 400 and 500.
            var diamonds = Currency("Diamond", 500);
            var save = Save(new DataObject[] { diamonds }, dungeonAssets: new DataObject[0]);
            Popups(SlotMachinePrefab(save.GetDataLibrary(TALNENIXDataType.TALNENIX), diamonds, 300, 400, 500));
            var hero = Hero();
            Scene<InstanceEnhanceManager>();
            // The slot machine is expected to open by itself when the run starts.
            InfinityRun();
            var popup = (InfinityModeSlotMachinePopup)PopupManager.GetPopup(PopupType.InfinityModeSlotMachinePopup);
            List<int> Saved() => save.LocalStorage.Get(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST, new List<int>());
            Assert.True(popup.IsOpen);

            // Closing in the middle of a spin is expected to be refused, so the popup stays open.
            popup.SpinButtonPerformed(default);
            popup.Close();
            Assert.True(popup.IsOpen);
            // Real time is given so that the spin timeline can finish; after it, the three results
            // are saved under the slot machine key.
            RunRealtime(8);
            var first = Saved();
            Assert.Equal(3, first.Count);
            Assert.True(popup.transform.Find("rerollButton").gameObject.activeSelf);
            popup.RerollButtonPerformed(default);
            RunRealtime(8);
            // 500 - 300 = 200: the first reroll charges the first price. The reroll button is then
            // hidden, so a second reroll cannot be made.
            Assert.Equal(200, Live(diamonds).value);
            Assert.Equal(3, Saved().Count);
            Assert.False(popup.transform.Find("rerollButton").gameObject.activeSelf);

            popup.Close();
            Assert.False(popup.IsOpen);
            // 1.3 is the base attack of 1 that HeroAsset gives, plus 0.3; of the three rates set
            // in SlotMachinePrefab, only tripleBuff yields that sum.
            Assert.Equal(1.3f, hero.runtimeStats.Records[Constant.HeroStat.ATTACK_POWER_DEF_ID].GetValue(), 3);
        }
    
        /// <summary>
        /// The page is a child named after its type, and its canvasGroup field is taken from the
        /// page's own object, which the tests read through CanvasGroup.
        /// </summary>
        static T Page<T>(Component popup) where T : BaseInfinityModePage
        {
            var page = Child<T>(popup, typeof(T).Name);
            Set(page, "canvasGroup", page.GetComponent<CanvasGroup>());
            return page;
        }

        /// <summary>
        /// A ranking row whose rank and score texts are the children "Rank" and "Score".
        /// </summary>
        static LeaderboardRankingInfo Rank(Component parent)
        {
            var info = Child<LeaderboardRankingInfo>(parent);
            Set(info, "rankText", Child<TextMeshProUGUI>(info, "Rank"));
            Set(info, "scoreText", Child<TextMeshProUGUI>(info, "Score"));
            return info;
        }

        /// <summary>A run of about two seconds with one kill that the hero's death ends, its result popup holding the given pages.</summary>
        static (InfinityModeResultPopup popup, TALNENIXSaveLoadManager save) EndedRun(System.Action<InfinityModeResultPopup> pages)
        {
            var gold = Currency("Gold", 1500);
            var save = Save(new DataObject[0], new DataObject[] { gold }, new DataObject[0]);
            var popup = PopupPrefab<InfinityModeResultPopup>(PopupType.InfinityModeResultPopup);
            var result = Page<InfinityModeResultPage>(popup);
            (result.TimeText, result.BestTimeText, result.RewardText, result.KillCountText) =
                (Child<TextMeshProUGUI>(result), Child<TextMeshProUGUI>(result), Child<TextMeshProUGUI>(result), Child<TextMeshProUGUI>(result));
            result.IsNewRecordGO = Child<Transform>(result, "New record").gameObject;
            pages(popup);
            var loading = PopupPrefab<WduLoadingPopup>(PopupType.LoadingPopup);
            loading.desc = Child<Text>(loading);
            Popups(popup, loading);
            var hero = Hero();
            InfinityRun();
            // Two seconds of play give the "00:00:02" shown later. There is one enemy kill, 25
            // gold is picked up, and damage of 1000 against 100 health ends the run.
            Engine.RunSeconds(2);
            DungeonEnemyStatusEvent.Trigger(DungeonEnemyStatusTypes.EnemyKilled, EventOriginType.NormalEnemy);
            TALNENIX.World.PickableResource.OnPicked(gold, 25);
            hero.CharacterHealth.Damage(1000, null, 0, 0, Vector3.zero);
            // Half a second of real time lets the result popup open after the death.
            RunRealtime(0.5f);
            return ((InfinityModeResultPopup)PopupManager.GetPopup(PopupType.InfinityModeResultPopup), save);
        }

        [Fact]
        public void TheRunResultShowsTimeKillsRewardAndRecordItsPagesSwitchAndConfirmReturnsToTheVillage()
        {
            var (popup, save) = EndedRun(p =>
            {
                var page = Page<InfinityModeRewardPage>(p);
                var row = page.RewardInfoPrefab = Child<InfinityModeRewardInfo>(p);
                (row.TimeText, row.RewardText, page.container) = (Child<TextMeshProUGUI>(row), Child<TextMeshProUGUI>(row), page.transform);
            });
            var result = popup.GetComponentInChildren<InfinityModeResultPage>(true);
            var reward = popup.GetComponentInChildren<InfinityModeRewardPage>(true);
            var config = ((InfinityDungeonManager)DungeonManager.Instance).Config;
            // These difficulties are added after the run has ended but before the reward page is
            // first opened, so only those two appear as rows.
            config.DifficultyConfig.DifficultyMetaList.AddRange(new[] { new InfinityModeDifficultyMeta { Difficulty = 2, Start = 60 }, new InfinityModeDifficultyMeta { Difficulty = 3, Start = 180 } });
            config.PlayRewardConfig.Rewards = new List<InfinityModePlayRewardData> { new InfinityModePlayRewardData { Difficulty = 2, DropCount = 3 }, new InfinityModePlayRewardData { Difficulty = 3, DropCount = 5 } };
            // Each row reads as "time/drop count".
            string[] Rows() => reward.GetComponentsInChildren<InfinityModeRewardInfo>().Select(r => r.TimeText.text + "/" + r.RewardText.text).ToArray();

            Assert.True(popup.IsOpen && result.gameObject.activeSelf && !reward.gameObject.activeSelf);
            // The reward is the 25 picked up in the run, not the 1,500 held.
            Assert.Equal(("00:00:02", "00:00:02", "1", "25"), (result.TimeText.text, result.BestTimeText.text, result.KillCountText.text, result.RewardText.text));
            // Since this is the first run, its time is also the best time, so the new record
            // marker is shown.
            Assert.True(result.IsNewRecordGO.activeSelf);
            popup.OpenPage((int)InfinityModeResultPageType.Reward);
            Assert.True(reward.gameObject.activeSelf && reward.CanvasGroup.interactable);
            Assert.False(result.gameObject.activeSelf);
            // A Start of 60 seconds is shown as 00:01:00 with its drop count of 3, and 180 seconds
            // as 00:03:00 with 5.
            Assert.Equal(new[] { "00:01:00/3", "00:03:00/5" }, Rows());
            popup.OpenPage((int)InfinityModeResultPageType.Result);
            // Opening the reward page again must not add the rows a second time.
            popup.OpenPage((int)InfinityModeResultPageType.Reward);
            Engine.Step();
            Assert.Equal(new[] { "00:01:00/3", "00:03:00/5" }, Rows());

            // Buffs are saved here so that confirming has something to clear.
            save.LocalStorage.Set(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST, new List<int> { 0, 1, 2 });
            result.OnConfirmButtonClick();
            Engine.Step();
            Assert.Equal(SceneNavigatorKey.VILLAGE, SceneManager.GetActiveScene().name);
            // The default of { 9 } would come back if the key were missing, so an empty result
            // shows the list was saved as empty.
            Assert.Empty(save.LocalStorage.Get(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST, new List<int> { 9 }));
        }

        [Fact]
        public void TheLeaderboardPageShowsTheTopRunsAndThePlayersOwnRank()
        {
            var (popup, _) = EndedRun(p =>
            {
                var board = Page<InfinityModeLeaderboardPage>(p);
                Set(board, "top3Info", new List<LeaderboardRankingInfo> { Rank(board), Rank(board), Rank(board) });
                Set(board, "myRankInfo", Rank(board));
                var scroller = Child<EnhancedGridScrollController>(board);
                Set(scroller, "_columnCount", 1);
                var row = Engine.NewPrefab("Row", typeof(RectTransform), typeof(EnhancedHorizontalSlot)).GetComponent<EnhancedHorizontalSlot>();
                var column = Rank(row);
                Set(row, "columnTemplate", column.gameObject.AddComponent<EnhancedScrollerSlot>());
                Set(row, "columnRoot", row.transform);
                Set(scroller, "slotPrefab", row);
                Set(board, "scrollController", scroller);
            });
            // Lets the result popup settle before the page is switched.
            RunRealtime(0.5f);

            popup.OpenPage((int)InfinityModeResultPageType.Leaderboard);
            RunRealtime(0.5f);

            var board = popup.GetComponentInChildren<InfinityModeLeaderboardPage>();
            var infos = board.GetComponentsInChildren<LeaderboardRankingInfo>();
            // The five infos, in hierarchy order, are the three top slots, the player's own rank
            // and the one scroller row. With a single recorded run, only the first top slot is
            // filled, and both the player and that row rank 1.
            Assert.Equal(new[] { "1", "", "", "1", "1" }, infos.Select(i => i.RankText.text));
            Assert.Equal("00:00:02", infos[0].ScoreText.text);
            Assert.False(PopupManager.GetPopup(PopupType.LoadingPopup).IsOpen);
        }
    }
}
