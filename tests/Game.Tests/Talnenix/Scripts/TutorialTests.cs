/*
 * Lets TutorialManager find and start tutorials on its own frames. Scene builds the shared objects
 * and fills the library, manager, panel and highlight fields. TaskPrefab makes a task prefab, and
 * Tutorial wraps prefabs in TutorialData, adds it to the library and attaches it to a new tutorial
 * component, so Scene must run first. Tests then run the engine a few frames so the manager starts
 * the tutorial, and read completion from the data's runtimeClone, the library's runtime copy, not
 * from the asset.
 */
using System.Collections.Generic;
using System.Linq;
using Plugins.Analytics;
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using MoreMountains.TopDownEngine;
using TALNENIX.Common;
using TALNENIX.UI;
using UnityEngine.Localization;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using Yarn.Unity;
using Object = UnityEngine.Object;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.Scripts
{
    /// <summary>Tutorials registered and started by TutorialManager's own loop.</summary>
    public class TutorialTests : ScriptsTest
    {
        /// <summary>
        /// Set by Scene; Tutorial adds each tutorial's data to it, so it is null until Scene runs.
        /// </summary>
        protected DataLibrary library;
        protected TutorialManager manager;
        protected TutorialPanel panel;
        /// <summary>
        /// The highlighter's button; invoking it acts as the player's tap on the highlighted spot.
        /// </summary>
        protected Button highlight;

        /// <summary>The scene a tutorial plays in: the manager, the overlay panel, the popup layer (with a shop popup) and the analytics plugin.</summary>
        protected void Scene()
        {
            library = Asset<DataLibrary>();
            var popups = new GameObject("Popups");
            // The popup root is inactive while its canvas and database are set, so the
            // PopupManager enables with both.
            popups.SetActive(false);
            var popupManager = popups.AddComponent<PopupManager>();
            popupManager.Canvas = popups.AddComponent<Canvas>();
            var shop = Engine.NewPrefab("ShopPopup", typeof(BasePopup));
            // A single entry, ShopPopup, which the popup-wait tasks later open and close.
            popupManager.Database = Asset<PopupDatabase>(d => d.popup = new[] { new PopupDataEntity { type = PopupType.ShopPopup, popupPrefab = shop } });
            popups.SetActive(true);
            manager = Make<TutorialManager>();
            // The manager and the tutorials share one library.
            manager.dataLibrary = library;
            panel = Make<TutorialPanel>("TutorialPanel");
            panel.tutorialHighlight = new GameObject("Highlight").AddComponent<TutorialHighlighter>();
            panel.tutorialHighlight.highlight = panel.tutorialHighlight.gameObject.AddComponent<Abu.TutorialHighlight>();
            panel.tutorialHighlight.highlightHolder = new GameObject("Holder", typeof(RectTransform)).GetComponent<RectTransform>();
            // highlight is the same Button the highlighter holds.
            highlight = panel.tutorialHighlight.button = panel.tutorialHighlight.gameObject.AddComponent<Button>();
            var analytics = Make<AnalyticsPlugin>();
            analytics.achivement = Asset<AchievementData>();
        }

        protected static GameObject TaskPrefab<T>(TutorialCompleteTrigger trigger = TutorialCompleteTrigger.Auto) where T : TutorialTask
        {
            var prefab = Engine.NewPrefab(typeof(T).Name, typeof(T));
            // Tasks default to TutorialCompleteTrigger.Auto.
            prefab.GetComponent<T>().completeTrigger = trigger;
            return prefab;
        }

        protected T Tutorial<T>(params GameObject[] tasks) where T : Tutorial
        {
            // One wrapper per prefab, in the order given, which is the order the tasks run.
            var data = Asset<TutorialData>(d => Set(d, "tasks", tasks.Select(t => new TutorialTaskWrapper { task = t }).ToList()));
            // Throws if Scene hasn't run, since library is still null.
            library.AddInitialDataObject(data);
            var tutorial = Make<T>();
            tutorial.tutorialData = data;
            return tutorial;
        }

        [Fact]
        public void ManagerStartsTheRegisteredTutorialAndItsTasksRunInOrderToCompletion()
        {
            Scene();
            var tutorial = Tutorial<Tutorial>(TaskPrefab<TutorialTask>(), TaskPrefab<TutorialTask>(TutorialCompleteTrigger.Script));
            var ended = 0;
            tutorial.OnTutorialEnd = new UnityEngine.Events.UnityEvent();
            tutorial.OnTutorialEnd.AddListener(() => ended++);
            // Three frames let the manager start the tutorial.
            Engine.Run(3);

            Assert.True(manager.isTutorialRunning);
            Assert.Same(tutorial, manager.currentTutorial);
            Assert.True(tutorial.tasks[0].gameObject.activeSelf);
            Assert.True(panel.gameObject.activeSelf);

            // The first task completes, and two frames later the tutorial is done.
            tutorial.tasks[0].DoComplete();
            Engine.Run(2);

            var data = (TutorialData)tutorial.tutorialData.runtimeClone;
            Assert.True(data.isComplete);
            // completeTime is stamped with a positive value.
            Assert.True(data.completeTime > 0);
            Assert.Equal(1, ended);
            Assert.False(manager.isTutorialRunning);
            Assert.False(panel.gameObject.activeSelf);
            // Completion also logs the message event:tutorial.
            Assert.Contains("event:tutorial", Logs);
        }
    
        [Fact]
        public void ConditionalTutorialsAutoPlayOnlyOnceTheirResourceValueOrUiFlagAllows()
        {
            Scene();
            var flag = Asset<UIOnOffVariable>();
            var gold = Asset<TechtreeResources>();
            library.AddInitialDataObject(flag);
            library.AddInitialDataObject(gold);
            var byFlag = Tutorial<UIOnOffTriggerTutorial>(TaskPrefab<TutorialTask>());
            byFlag.targetUI = flag;
            var byGold = Tutorial<UnlockPointConditionalTutorial>(TaskPrefab<TutorialTask>());
            byGold.conditionData = gold;
            // GreaterThan with conditionValue 5, checked against gold's runtime value.
            byGold.comparisonMode = UnlockPointConditionalTutorial.ComparisonModes.GreaterThan;
            byGold.conditionValue = 5;
            Engine.Run(4);
            // Four frames with gold at its starting value and the flag off: nothing runs.
            Assert.False(manager.isTutorialRunning);

            ((TechtreeResources)gold.runtimeClone).value = 5;
            // Two frames after gold's runtime value is set to 5, the gold tutorial is current.
            Engine.Run(2);
            Assert.Same(byGold, manager.currentTutorial);
            byGold.tasks[0].DoComplete();
            Engine.Run(2);
            // With its one task done the manager clears currentTutorial.
            Assert.Null(manager.currentTutorial);

            // Turning the flag on starts the flag tutorial next.
            flag.IsEnable = true;
            Engine.Run(2);
            Assert.Same(byFlag, manager.currentTutorial);
        }

        [Fact]
        public void HighlightTaskLocksOtherButtonsPlacesTheOverlayAndForwardsTheClickToItsTarget()
        {
            Scene();
            var hand = new GameObject("Hand").AddComponent<TutorialHand>();
            hand.handHolder = new GameObject("HandHolder", typeof(RectTransform)).GetComponent<RectTransform>();
            panel.tutorialHand = hand;
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            Button UiButton(string name)
            {
                // Buttons go on the UI layer under Canvas, 200 by 80.
                var go = new GameObject(name, typeof(RectTransform)) { layer = LayerMask.NameToLayer("UI") };
                go.transform.SetParent(canvas.transform);
                ((RectTransform)go.transform).sizeDelta = new Vector2(200, 80);
                return go.AddComponent<Button>();
            }
            var shop = UiButton("Shop");
            shop.transform.position = new Vector3(30, 40, 0);
            var quest = UiButton("Quest");
            var shopClicks = 0;
            shop.onClick.AddListener(() => shopClicks++);
            var prefab = TaskPrefab<TutorialShowHighlightTask>();
            var task = prefab.GetComponent<TutorialShowHighlightTask>();
            // Canvas/Shop is both the highlight target and where taps are forwarded; Canvas/Quest
            // gets locked.
            task.targetPath = task.onClickEventPath = "Canvas/Shop";
            task.disableButtonPaths.Add("Canvas/Quest");
            // The hand sits 50 below the target: (30, 40) + (0, -50) = (30, -10).
            task.handLocalPosition = new Vector3(0, -50, 0);
            task.showText = false;
            var tutorial = Tutorial<Tutorial>(prefab);
            // Three frames start the tutorial and its highlight task.
            Engine.Run(3);

            // The panel blocks raycasts and Quest is locked, leaving the highlight as the button
            // to press.
            Assert.True(panel.CanvasGroup.blocksRaycasts);
            Assert.False(quest.interactable);
            Assert.True(hand.handHolder.gameObject.activeSelf);
            Assert.Equal(new Vector3(30, -10, 0), hand.handHolder.localPosition);
            // The highlight takes the Shop button's 200 by 80 size.
            Assert.Equal(new Vector2(200, 80), panel.tutorialHighlight.highlightHolder.sizeDelta);
            Assert.True(panel.tutorialHighlight.highlight.enabled);

            // A tap on the highlight is forwarded once to Shop.
            highlight.onClick.Invoke();
            Engine.Step();

            Assert.Equal(1, shopClicks);
            Assert.True(((TutorialData)tutorial.tutorialData.runtimeClone).isComplete);
            // Completion unlocks Quest and hides the hand.
            Assert.True(quest.interactable);
            Assert.False(hand.handHolder.gameObject.activeSelf);
            highlight.onClick.Invoke();
            // A second tap after completion isn't forwarded.
            Assert.Equal(1, shopClicks);
        }

        /// <summary>The level's hero; only its place is read by these tasks.</summary>
        protected Transform Hero()
        {
            var go = new GameObject("Hero");
            // The hero is inactive and only added to SceneCharacters.
            go.SetActive(false);
            var hero = go.AddComponent<TALNENIX.World.HeroActor>();
            Make<LevelManager>().SceneCharacters.Add(hero);
            return go.transform;
        }

        [Fact]
        public void DialogueTaskShowsEachLineInABubbleOverTheHeroThenCompletes()
        {
            Scene();
            var hero = Hero();
            var box = Engine.NewPrefab("Box", typeof(DialogueBox), typeof(Text));
            box.GetComponent<DialogueBox>().DialogueText = box.GetComponent<Text>();
            var prefab = TaskPrefab<ShowDialogueTask>();
            var task = prefab.GetComponent<ShowDialogueTask>();
            task.dialogueBoxPrefab = box.GetComponent<DialogueBox>();
            // Two lines, each shown for 1 second, placed one unit above the hero.
            task.dialogues = new List<LocalizedString> { new LocalizedString("Tutorial", "Hello"), new LocalizedString("Tutorial", "Bye") };
            task.messageDuration = 1f;
            task.offset = Vector3.up;
            var tutorial = Tutorial<Tutorial>(prefab);
            Engine.Run(3);

            var bubble = Object.FindFirstObjectByType<DialogueBox>();
            Assert.Equal("Hello", bubble.DialogueText.text);
            hero.position = new Vector3(5, 0, 0);
            // 1.3 s takes the task past the first 1-second line while the hero stands at x 5.
            Engine.RunSeconds(1.3f);
            Assert.Equal("Bye", bubble.DialogueText.text);
            // The bubble follows the hero: (5, 0, 0) + up = (5, 1, 0).
            Assert.Equal(new Vector3(5, 1, 0), bubble.transform.position);

            // After the second line the bubble is removed and the task completes.
            Engine.RunSeconds(1.5f);
            // Unity's == treats a destroyed object as null, so this checks the bubble was
            // destroyed.
            Assert.True(bubble == null);
            Assert.True(((TutorialData)tutorial.tutorialData.runtimeClone).isComplete);
        }

        [Fact]
        public void TasksSetAUiFlagRunAYarnNodeUntilItEndsAndWaitForAPopupToOpen()
        {
            Scene();
            var flag = Asset<UIOnOffVariable>();
            library.AddInitialDataObject(flag);
            var dialogue = Make<DialogueManager>();
            // The dialogue manager gets a DialogueRunner for the Yarn node task.
            dialogue.dialogueRunner = dialogue.gameObject.AddComponent<DialogueRunner>();

            // The tasks run in order: set the flag, run node Intro, wait on the shop popup, then
            // wait for it to close.
            var onOff = TaskPrefab<UIOnOffTask>(TutorialCompleteTrigger.Script);
            onOff.GetComponent<UIOnOffTask>().targetUI = flag;
            var talk = TaskPrefab<ShowCutSceneDialogueTask>();
            talk.GetComponent<ShowCutSceneDialogueTask>().nodeName = "Intro";
            talk.GetComponent<ShowCutSceneDialogueTask>().dialoguePrefab = Engine.NewPrefab("Dialogue", typeof(TALNENIXDialogueView));
            var wait = TaskPrefab<WaitPopupStateTask>();
            wait.GetComponent<WaitPopupStateTask>().targetPopupType = PopupType.ShopPopup;
            wait.GetComponent<WaitPopupStateTask>().waitTargetPopupOpenFirst = false;
            var close = TaskPrefab<WaitPopupStateTask>();
            close.GetComponent<WaitPopupStateTask>().targetPopupType = PopupType.ShopPopup;
            close.GetComponent<WaitPopupStateTask>().waitStateFor = WaitPopupStateTask.PopupState.Close;
            var tutorial = Tutorial<Tutorial>(onOff, talk, wait, close);
            Engine.Run(3);

            Assert.True(flag.IsEnable);
            Assert.True(dialogue.dialogueRunner.IsDialogueRunning);
            // The dialogue prefab's instance is named [Dialogue] Dialogue while the node runs.
            Assert.NotNull(GameObject.Find("[Dialogue] Dialogue"));
            // Stopping the runner ends the node; the view is removed and the tutorial moves to
            // index 2.
            dialogue.dialogueRunner.Stop();
            Engine.Run(2);
            Assert.Null(GameObject.Find("[Dialogue] Dialogue"));
            Assert.Equal(2, tutorial.currentTaskIndex);

            Engine.RunSeconds(2f);
            // Two seconds with no popup leave the tutorial at index 2.
            Assert.Equal(2, tutorial.currentTaskIndex);
            PopupManager.OpenPopup(PopupType.ShopPopup);
            // 1.1 s after the shop opens, index 3 is current.
            Engine.RunSeconds(1.1f);
            Assert.Equal(3, tutorial.currentTaskIndex);
            PopupManager.ClosePopup(PopupType.ShopPopup);
            // Closing the shop and waiting 2.1 s finishes the last task.
            Engine.RunSeconds(2.1f);
            Assert.True(((TutorialData)tutorial.tutorialData.runtimeClone).isComplete);
        }

        [Fact]
        public void CutsceneTriggerPlaysTheTimelineOfTheWaitingTaskWhileCharactersAreFrozen()
        {
            Scene();
            var player = Make<Character>("Player");
            Make<LevelManager>().SceneCharacters.Add(player);
            var prefab = TaskPrefab<TimelineTutorialTask>();
            prefab.GetComponent<TimelineTutorialTask>().customPanelPrefab = Engine.NewPrefab("Hint");
            var tutorial = Tutorial<Tutorial>(prefab);
            var trigger = Make<CutsceneTutorialTrigger>();
            // Only layer 8 triggers, and the Body collider is on layer 8.
            trigger.targetLayerMask = 1 << 8;
            trigger.targetTimelineClip = Make<PlayableDirector>();
            // A 1-second timeline, so 1.1 s later it has ended.
            trigger.targetTimelineClip.playableAsset = Asset<TimelineAsset>(a => Set(a, "m_FixedDuration", 1.0));
            var body = new GameObject("Body") { layer = 8 }.AddComponent<BoxCollider2D>();
            Engine.Run(3);
            // While the task waits, its hint panel is instantiated as Hint(Clone).
            Assert.NotNull(GameObject.Find("Hint(Clone)"));

            // Entering plays the timeline, freezes the player and turns the trigger object off.
            trigger.OnTriggerEnter2D(body);
            Engine.Step();
            Assert.Equal(PlayState.Playing, trigger.targetTimelineClip.state);
            Assert.Equal(CharacterStates.CharacterConditions.Frozen, player.ConditionState.CurrentState);
            Assert.False(trigger.gameObject.activeSelf);

            // After the 1-second timeline the player is Normal again, the task completes and the
            // hint is gone.
            Engine.RunSeconds(1.1f);
            Assert.Equal(CharacterStates.CharacterConditions.Normal, player.ConditionState.CurrentState);
            Assert.True(((TutorialData)tutorial.tutorialData.runtimeClone).isComplete);
            Assert.Null(GameObject.Find("Hint(Clone)"));
        }

        [Fact]
        public void GenericTriggerReportsItsIdOnlyForTheTargetLayer()
        {
            var ids = new List<int>();
            // Kept in a variable so the same delegate can be unregistered.
            System.Action<int> record = ids.Add;
            GenericTutorialTriggerEvent.Register(record);
            var trigger = Make<GenericTutorialTrigger>();
            trigger.id = 7;
            trigger.targetLayerMask = 1 << 8;
            Engine.Step();

            // Other is on layer 0, outside mask 1 << 8, and is ignored; Body on layer 8 reports id
            // 7.
            trigger.OnTriggerEnter2D(new GameObject("Other").AddComponent<BoxCollider2D>());
            trigger.OnTriggerEnter2D(new GameObject("Body") { layer = 8 }.AddComponent<BoxCollider2D>());
            // Unregistering keeps triggers in later tests out of ids.
            GenericTutorialTriggerEvent.Unregister(record);

            Assert.Equal(new[] { 7 }, ids);
        }

        [Fact]
        public void SkippingTheRunningTutorialSendsThePlayerToTheVillageWithoutCompletingIt()
        {
            Scene();
            var tutorial = Tutorial<Tutorial>(TaskPrefab<TutorialTask>());
            var skip = Make<Button>("Skip");
            skip.onClick.AddListener(tutorial.Skip);
            Engine.Run(3);

            skip.onClick.Invoke();
            // Runs frames until the village scene is active, with 30 as the limit given to
            // RunUntil.
            Engine.RunUntil(() => SceneManager.GetActiveScene().name == TALNENIX.Scenes.SceneNavigatorKey.VILLAGE, 30);
            Engine.Run(2);

            Assert.True(manager.isSkip);
            Assert.False(manager.isTutorialRunning);
            Assert.False(((TutorialData)tutorial.tutorialData.runtimeClone).isComplete);
            Assert.False(GameManager.Instance.Paused);
        }

        [Fact]
        public void KikiCutscenesPlayInTurnTheSecondStartedByItsFeedbackAndEachRaisesTheProgress()
        {
            Scene();
            var progress = Asset<AchievementData>();
            library.AddInitialDataObject(progress);
            // The village cutscene owns one director and two 1-second timelines; Kiki starts
            // hidden.
            var village = Make<TALNENIX.Timeline.VillageCutscene>();
            village.director = village.gameObject.AddComponent<PlayableDirector>();
            village.kikiMoveTimeline = Asset<TimelineAsset>(a => Set(a, "m_FixedDuration", 1.0));
            village.kikiSuctionTimeline = Asset<TimelineAsset>(a => Set(a, "m_FixedDuration", 1.0));
            village.kikiTransform = new GameObject("Kiki").transform;
            village.kikiTransform.gameObject.SetActive(false);
            var move = TaskPrefab<KikiMovementTask>();
            Set(move.GetComponent<KikiMovementTask>(), "progressData", progress);
            var suction = TaskPrefab<KikiSuctionTask>();
            Set(suction.GetComponent<KikiSuctionTask>(), "progressData", progress);
            // Both tasks share one AchievementData, each raising its score.
            var tutorial = Tutorial<Tutorial>(move, suction);
            var feedback = new TALNENIX.Timeline.VillageSecondCutsceneTriggerFeedback { OnCutsceneComplete = new UnityEngine.Events.UnityEvent() };
            var completed = 0;
            feedback.OnCutsceneComplete.AddListener(() => completed++);
            var player = Make<MoreMountains.Feedbacks.MMF_Player>();
            player.FeedbacksList.Add(feedback);
            Engine.Run(3);

            // Starting the move task shows Kiki and loads the move timeline.
            Assert.True(village.kikiTransform.gameObject.activeSelf);
            Assert.Same(village.kikiMoveTimeline, village.director.playableAsset);
            Engine.RunSeconds(1.2f);
            // After the 1-second move timeline, progress is 1 and the second task is current.
            Assert.Equal(1, progress.CurrentScore);
            Assert.Equal(1, tutorial.currentTaskIndex);

            // The feedback swaps the suction timeline into the director at once.
            player.PlayFeedbacks();
            Assert.Same(village.kikiSuctionTimeline, village.director.playableAsset);
            Engine.RunSeconds(1.2f);
            Assert.Equal(2, progress.CurrentScore);
            // OnCutsceneComplete fired once, after progress reached 2.
            Assert.Equal(1, completed);
            Assert.True(((TutorialData)tutorial.tutorialData.runtimeClone).isComplete);
        }
}
}
