/*
 * Drives the story-mode screens on a fresh engine. Most tests save chapter and currency assets
 * through Save, register popup or page prefabs, then act as the player would. Each test then
 * checks what the screens show and which scene the navigator loads. Chapter builds a DungeonTree
 * whose stage nodes are locked or unlocked per tuple. The lobby and result prefabs are wired from
 * child objects, so the screens find their serialized references. SceneNavigator.Instance.param
 * carries the current stage between the dungeon, the result popup and a retry.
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
    /// <summary>Chapter lobby, mode select, stage result, chapter toast, story slot machine, rewards.</summary>
    public class StoryTests : ScreenTest
    {
        /// <summary>
        /// Builds a chapter asset with the given number and one stage node per tuple, in tuple
        /// order. Each node gets its own empty StageSetting, which tests can pass on to
        /// SceneLoadParams, and its lock state is set through SetUnlocked.
        /// </summary>
        static DungeonTree Chapter(int number, params (string id, bool unlocked)[] stages) => Asset<DungeonTree>("Chapter " + number, t =>
        {
            t.ChapterNumber = number;
            foreach (var (id, unlocked) in stages)
            {
                var node = new StageNode { stageID = id, stageSetting = ScriptableObject.CreateInstance<StageSetting>() };
                node.SetUnlocked(unlocked);
                t.stageNodes.Add(node);
            }
        });

        /// <summary>
        /// Builds the lobby page prefab. It has a 100x300 vertical scroll view over a 1000-tall
        /// content and one 100x100 slot per chapter under that content. Each slot gets its chapter,
        /// a button and a Lock child, whose active state the test reads.
        /// </summary>
        static BattleLobbyPage LobbyPrefab(params DungeonTree[] chapters)
        {
            var page = Prefab<BattleLobbyPage>();
            Set(page, "canvasGroup", page.gameObject.AddComponent<CanvasGroup>());
            page.scrollRect = Sized<ScrollRect>(page, "Scroll", 100, 300);
            (page.scrollRect.vertical, page.scrollRect.viewport, page.scrollRect.content) = (true, Sized<RectTransform>(page.scrollRect, "Viewport", 100, 300), Sized<RectTransform>(page.scrollRect, "Content", 100, 1000));
            page.chapterSlots = chapters.Select(chapter =>
            {
                var slot = Sized<ChapterSelectSlot>(page.scrollRect.content, chapter.title, 100, 100);
                Set(slot, "chapter", chapter);
                Set(slot, "button", slot.gameObject.AddComponent<Button>());
                Set(slot, "lockObject", Child<Transform>(slot, "Lock").gameObject);
                return slot;
            }).ToList();
            return page;
        }

        [Fact]
        public void TheLobbyFocusesTheNearestOpenChapterAndItsSecondClickEntersItsFurthestStage()
        {
            // Chapter 1 is fully open. Chapter 2 is open at 2-1 with 2-2 locked. Chapter 3's only
            // stage is locked, so it has no stage to enter.
            var (one, two, three) = (Chapter(1, ("1-1", true), ("1-2", true)), Chapter(2, ("2-1", true), ("2-2", false)), Chapter(3, ("3-1", false)));
            var save = Save(new DataObject[] { one, two, three });
            // The last played chapter points at chapter 3, which has nothing to enter, and the
            // lobby is expected to focus chapter 2 instead.
            save.LocalStorage.Set(LocalSaveKey.LAST_PLAYED_CHAPTER, 3);
            Popups();
            var pages = Pages(LobbyPrefab(one, two, three));

            // Entering story mode is expected to open the lobby within the two frames run before
            // the page is looked up.
            Scene<EnterDungeon>().OnEnterStoryMode(true);
            Engine.Run(2);
            var lobby = (BattleLobbyPage)pages.GetPage(PageType.BattleLobbyPage);
            Assert.True(lobby.IsOpen);
            Assert.Equal(2, lobby.SelectedChapterSlot.ChapterNumber);
            // Only chapter 3, the one without an unlocked stage, shows its lock.
            Assert.Equal(new[] { false, false, true }, lobby.chapterSlots.Select(s => s.transform.Find("Lock").gameObject.activeSelf));

            // The click on chapter 1 is expected not to load the dungeon scene.
            lobby.OnChapterButtonClicked(lobby.chapterSlots[0]);
            Engine.Step();
            Assert.NotEqual(SceneNavigatorKey.DUNGEON, SceneManager.GetActiveScene().name);
            // The click on chapter 2, the chapter focused when the lobby opened, loads the dungeon
            // at 2-1, because 2-2 is locked. It also stores 2 as the last played chapter.
            lobby.OnChapterButtonClicked(lobby.chapterSlots[1]);
            Engine.Step();

            Assert.Equal(SceneNavigatorKey.DUNGEON, SceneManager.GetActiveScene().name);
            Assert.Equal((two.initialGuid, "2-1"), (SceneNavigator.Instance.param.dungeonTreeId, SceneNavigator.Instance.param.stageId));
            Assert.Equal(2, save.LocalStorage.Get(LocalSaveKey.LAST_PLAYED_CHAPTER, 0));
        }

        [Fact]
        public void TheModeSelectPageShowsTheFurthestEnterableStoryStage()
        {
            // The stage ids 2-9 and 2-10 make the choice of stage matter. By ordinal text
            // comparison "2-9" sorts after "2-10", yet the page is expected to show 2-10, the last
            // unlocked node before the locked 2-11.
            Save(new DataObject[] { Chapter(1, ("1-1", true), ("1-2", true)), Chapter(2, ("2-9", true), ("2-10", true), ("2-11", false)), Chapter(3, ("3-1", false)) });
            Popups();
            var page = Prefab<BattleModeSelectPage>();
            // The story button's stageText is the only Text under the page, which is what
            // GetComponentInChildren finds in the assertion.
            Set(Child<StoryModeSelectButton>(page), "stageText", Child<Text>(page));

            var shown = Pages(page).ShowPage(PageType.BattleModeSelectPage);

            Assert.Equal("Stage 2-10", shown.GetComponentInChildren<Text>().text);
        }
    
        /// <summary>The stage result popup prefab: its dungeon info, titles, pages and the clear and fail button rows.</summary>
        static StageResultPopup ResultPrefab()
        {
            var popup = PopupPrefab<StageResultPopup>(PopupType.StageResultPopup);
            // Each of the HUD's three text fields gets its own child, so the stage, clear time and
            // reward texts can be read apart.
            popup.DungeonInfo = Child<DungeonInfoHUD>(popup);
            (popup.DungeonInfo.stage, popup.DungeonInfo.clearTime, popup.DungeonInfo.earnedReward) =
                (Child<TextMeshProUGUI>(popup.DungeonInfo), Child<TextMeshProUGUI>(popup.DungeonInfo), Child<TextMeshProUGUI>(popup.DungeonInfo));
            (popup.ClearTitle, popup.FailedTitle, popup.RecordPage, popup.ResultPage, popup.NextStageButton) =
                (Child<Transform>(popup, "Clear").gameObject, Child<Transform>(popup, "Failed").gameObject, Child<Transform>(popup, "Record").gameObject,
                    Child<Transform>(popup, "Result").gameObject, Child<Transform>(popup, "Next").gameObject);
            (popup.ClearButtonLayout, popup.FailedButtonLayout) = (Child<GridLayoutGroup>(popup, "Clear buttons"), Child<GridLayoutGroup>(popup, "Failed buttons"));
            return popup;
        }

        [Fact]
        public void TheStageResultShowsTheClearWithItsRecordAndLeadsOnOrBackToTheVillage()
        {
            // Stage 1-1 is open and 1-2 is locked, and the hero library holds 1200 gold and 34
            // gems.
            var chapter = Chapter(1, ("1-1", true), ("1-2", false));
            var gold = Currency("Gold", 1200);
            Save(new DataObject[] { chapter }, new DataObject[] { gold, Currency("Gem", 34) });
            // The navigator's param names chapter 1 and stage 1-1 as the stage being played, with
            // that node's own StageSetting.
            SceneNavigator.Instance.param = new SceneLoadParams(chapter.initialGuid, "1-1", chapter.stageNodes[0].stageSetting);
            Popups(ResultPrefab(), ConfirmPrefab());
            var dungeon = Scene<DungeonManager>();
            Engine.Step();
            // A clear time of 125 seconds is expected to read 02:05, that is 2 minutes and 5
            // seconds.
            dungeon.DungeonClearTimeLapse.Value = 125;
            // Two pickups of 1000 and 500 make the run's gold earning 1500, shown with a thousands
            // separator as 1,500.
            TALNENIX.World.PickableResource.OnPicked(gold, 1000);
            TALNENIX.World.PickableResource.OnPicked(gold, 500);

            // The popup is opened with a setup callback that marks the result as a clear. Opening
            // it is expected to pause the game.
            var shown = (StageResultPopup)PopupManager.OpenPopup(PopupType.StageResultPopup, p => (p as StageResultPopup)?.UpdateResult(true));

            Assert.True(MoreMountains.TopDownEngine.GameManager.Instance.Paused);
            // A clear shows the clear title, the next-stage button and the clear button row, and
            // it hides the failed title and the failed row.
            Assert.Equal(new[] { true, false, true, true, false }, new[] { shown.ClearTitle, shown.FailedTitle, shown.NextStageButton, shown.ClearButtonLayout.gameObject, shown.FailedButtonLayout.gameObject }.Select(g => g.activeSelf));
            // The reward is what the run picked up, not the 1,234 already held.
            Assert.Equal(("STAGE 1-1", "02:05", "1,500"), (shown.DungeonInfo.stage.text, shown.DungeonInfo.clearTime.text, shown.DungeonInfo.earnedReward.text));
            // Continue opens a notice in the confirm popup with its cancel button hidden. Confirm
            // on the result popup then loads the village scene.
            shown.OnContinueButton();
            var notice = (CommonConfirmPopup)PopupManager.GetPopup(PopupType.CommonConfirmPopup);
            Assert.True(notice.IsOpen && !notice.CancelButton.gameObject.activeSelf);
            shown.OnConfirmButton();
            Engine.Step();
            Assert.Equal(SceneNavigatorKey.VILLAGE, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AFailedStageOffersARetryThatReloadsTheSameStage()
        {
            // Both stages are open. An empty hero array still adds an empty hero library, because
            // Save only skips a null one.
            var chapter = Chapter(1, ("1-1", true), ("1-2", true));
            Save(new DataObject[] { chapter }, new DataObject[0]);
            var stage = new SceneLoadParams(chapter.initialGuid, "1-1", chapter.stageNodes[0].stageSetting);
            SceneNavigator.Instance.param = stage;
            Popups(ResultPrefab());
            Scene<DungeonManager>();
            Engine.Step();

            var shown = (StageResultPopup)PopupManager.OpenPopup(PopupType.StageResultPopup, p => (p as StageResultPopup)?.UpdateResult(false));
            // A failure shows only the failed title and the failed button row.
            Assert.Equal(new[] { false, true, false, true }, new[] { shown.ClearTitle, shown.FailedTitle, shown.ClearButtonLayout.gameObject, shown.FailedButtonLayout.gameObject }.Select(g => g.activeSelf));

            // Without a current stage there is nothing to reload.
            SceneNavigator.Instance.param = new SceneLoadParams();
            shown.OnRetryButton();
            Engine.Step();
            Assert.NotEqual(SceneNavigatorKey.DUNGEON, SceneManager.GetActiveScene().name);

            // With the stage restored, retry loads the dungeon again, and the navigator's param
            // keeps the same tree id, stage id and StageSetting.
            SceneNavigator.Instance.param = stage;
            shown.OnRetryButton();
            Engine.Step();
            var param = SceneNavigator.Instance.param;
            Assert.Equal(SceneNavigatorKey.DUNGEON, SceneManager.GetActiveScene().name);
            Assert.Equal((stage.dungeonTreeId, "1-1", stage.stageSetting), (param.dungeonTreeId, param.stageId, param.stageSetting));
        }

        [Fact]
        public void AnUnlockedChapterIsAnnouncedByAToastThatClosesItself()
        {
            // The alarm stores the guid of the chapter's runtime copy, the same guid that is
            // passed to ShowDungeonChapterUnlock below.
            var chapter = Chapter(2, ("2-1", true));
            var save = Save(new DataObject[] { chapter });
            save.LocalStorage.Set(LocalSaveKey.CHAPTER_UNLOCK_ALARM, Live(chapter).guid);
            var toast = PopupPrefab<DungeonChapterUnlockPopup>(PopupType.DungeonChapterUnlockPopup);
            toast.gameObject.AddComponent<CanvasGroup>();
            toast.chapterText = Child<Text>(toast);
            Popups(toast);

            // Showing the unlock opens the toast with the chapter's title, and the pending alarm
            // is expected to be removed from local storage.
            AchievementManager.Instance.ShowDungeonChapterUnlock(Live(chapter).guid);

            var shown = (DungeonChapterUnlockPopup)PopupManager.GetPopup(PopupType.DungeonChapterUnlockPopup);
            Assert.True(shown.IsOpen);
            Assert.Equal("Chapter 2", shown.chapterText.text);
            Assert.False(save.LocalStorage.Has(LocalSaveKey.CHAPTER_UNLOCK_ALARM));
            // RunRealtime(4.2) runs CeilToInt(4.2 * 60) = 252 frames, by which time the toast is
            // expected to have closed.
            RunRealtime(4.2f);
            Assert.False(shown.IsOpen);
        }

        [Fact]
        public void TheRewardListShowsOneRowPerResourceEarnedInTheDungeon()
        {
            var (gold, gem) = (Currency("Gold", 0), Currency("Gem", 0));
            Save(new DataObject[] { gold, gem });
            var dungeon = Scene<DungeonManager>();
            // Earnings are keyed by each asset's initialGuid: 120 gold and 1 gem. Only gold gets
            // an icon, so the gem row is expected to carry the gem's own, unset icon.
            dungeon.EarnedDict[gold.initialGuid] = 120;
            dungeon.EarnedDict[gem.initialGuid] = 1;
            gold.icon = NewSprite();
            // The row prefab's controller is paired with the DungeonRewardView on the same object,
            // whose icon and amount text are children.
            var row = Prefab<DungeonRewardController>("Row");
            row.view = row.GetComponent<DungeonRewardView>();
            (row.view.rewardIcon, row.view.rewardAmountText) = (Child<Image>(row), Child<Text>(row));

            // The list's view and row prefab are set in the Scene setup, before the list wakes.
            // Its container is set afterwards, and one frame runs before the rows are read.
            var list = Scene<DungeonRewardListController>(c => (c.rewardListView = c.GetComponent<DungeonRewardListView>()).rewardPrefab = row);
            list.rewardListView.container = list.transform;
            Engine.Step();

            var rows = list.GetComponentsInChildren<DungeonRewardView>().Select(v => (v.rewardIcon.sprite, v.rewardAmountText.text));
            // Rows are expected in the order gold, then gem. An amount of 120 reads x120, while an
            // amount of 1 leaves the text empty.
            Assert.Equal(new[] { (gold.icon, "x120"), (gem.icon, "") }, rows);
        }

        [Fact]
        public void TheStorySlotMachineSpinsStopsOnItsOwnAndItsResultBuffsTheHeroOnClose()
        {
            var hero = Hero();
            var stage = ScriptableObject.CreateInstance<StageSetting>();
            // The stage gets one wave with a start delay of 100, and after one frame the dungeon
            // is expected to report IsPlaying.
            stage.waves.Add(new DungeonWave { startDelay = 100 });
            SceneNavigator.Instance.param = new SceneLoadParams("Chapter 1", "1-1", stage);
            var popup = PopupPrefab<StoryModeSlotMachinePopup>(PopupType.StoryModeSlotMachinePopup);
            Set(popup, "_playableDirector", popup.gameObject.AddComponent<UnityEngine.Playables.PlayableDirector>());
            Set(popup, "resultEffects", new GameObject[0]);
            // Three attack enhancements are set up, one per reel symbol, and three reels each hold
            // three symbols.
            Set(popup, "_instanceEnhanceDatas", AttackBuffs(3));
            Set(popup, "slotMachineControllers", Enumerable.Range(0, 3).Select(_ => Reel<StoryModeSlotMachineController>(popup, typeof(StoryModeSlotMachineView))).ToArray());
            foreach (var button in new[] { "spinButton", "resultButton", "skipButton" }) Set(popup, button, Child<Transform>(popup, button).gameObject);
            (popup.spinTimeline, popup.smallTimeline, popup.mediumTimeline, popup.bigTimeline) = (Timeline(1), Timeline(2), Timeline(2), Timeline(2));
            // Set returns its target, so the three calls chain and set the buff sizes to 0.3 for
            // triple, 0.2 for double and 0.1 for single.
            Set(Set(Set(popup, "tripleBuff", 0.3f), "doubleBuff", 0.2f), "singleBuff", 0.1f);
            Popups(popup);
            Scene<MoreMountains.TopDownEngine.InputManager>();
            Scene<InstanceEnhanceManager>();
            Scene<DungeonManager>();
            Engine.Step();
            Assert.True(DungeonManager.Instance.IsPlaying);
            // The popup is opened through an MMF_Player holding a FeedbackOpenPopup, rather than
            // by calling PopupManager directly.
            var feedback = Scene<MoreMountains.Feedbacks.MMF_Player>(p => p.FeedbacksList.Add(new Feedbacks.Fireball.Popup.FeedbackOpenPopup { type = PopupType.StoryModeSlotMachinePopup }));

            feedback.PlayFeedbacks();
            var shown = (StoryModeSlotMachinePopup)PopupManager.GetPopup(PopupType.StoryModeSlotMachinePopup);
            Assert.True(shown.IsOpen);
            shown.SpinButtonPerformed(default);
            // After the spin, three real seconds pass, and a Close at that point is expected to
            // leave the popup open.
            RunRealtime(3);
            shown.Close();
            Assert.True(shown.IsOpen);
            // Five more seconds bring up the result button. The next Close closes the popup and
            // leaves the attack stat at 1.3, checked to three decimals.
            RunRealtime(5);
            Assert.True(shown.transform.Find("resultButton").gameObject.activeSelf);
            shown.Close();

            Assert.False(shown.IsOpen);
            Assert.Equal(1.3f, hero.runtimeStats.Records[Constant.HeroStat.ATTACK_POWER_DEF_ID].GetValue(), 3);
        }
    }
}
