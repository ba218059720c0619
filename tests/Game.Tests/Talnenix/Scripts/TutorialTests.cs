using System.Collections.Generic;
using System.Linq;
using Plugins.Analytics;
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Welnoria.Techtree;
using Xunit;

namespace Game.Tests.Talnenix.Scripts
{
    /// <summary>T6-T12 and core job 18: tutorials registered and started by TutorialManager's own loop.</summary>
    public class TutorialTests : ScriptsTest
    {
        protected DataLibrary library;
        protected TutorialManager manager;
        protected TutorialPanel panel;
        protected Button highlight;

        /// <summary>The scene a tutorial plays in: the manager, the overlay panel, the popup layer and the analytics plugin.</summary>
        protected void Scene()
        {
            library = Asset<DataLibrary>();
            var popups = new GameObject("Popups");
            popups.SetActive(false);
            popups.AddComponent<PopupManager>().Canvas = popups.AddComponent<Canvas>();
            popups.SetActive(true);
            manager = Make<TutorialManager>();
            manager.dataLibrary = library;
            panel = Make<TutorialPanel>("TutorialPanel");
            panel.tutorialHighlight = new GameObject("Highlight").AddComponent<TutorialHighlighter>();
            panel.tutorialHighlight.highlight = panel.tutorialHighlight.gameObject.AddComponent<Abu.TutorialHighlight>();
            panel.tutorialHighlight.highlightHolder = new GameObject("Holder", typeof(RectTransform)).GetComponent<RectTransform>();
            highlight = panel.tutorialHighlight.button = panel.tutorialHighlight.gameObject.AddComponent<Button>();
            var analytics = Make<AnalyticsPlugin>();
            analytics.achivement = Asset<AchievementData>();
        }

        protected static GameObject TaskPrefab<T>(TutorialCompleteTrigger trigger = TutorialCompleteTrigger.Auto) where T : TutorialTask
        {
            var prefab = Engine.NewPrefab(typeof(T).Name, typeof(T));
            prefab.GetComponent<T>().completeTrigger = trigger;
            return prefab;
        }

        protected T Tutorial<T>(params GameObject[] tasks) where T : Tutorial
        {
            var data = Asset<TutorialData>(d => Set(d, "tasks", tasks.Select(t => new TutorialTaskWrapper { task = t }).ToList()));
            library.AddInitialDataObject(data);
            var tutorial = Make<T>();
            tutorial.tutorialData = data;
            return tutorial;
        }

        [Fact]
        public void T6_ManagerStartsTheRegisteredTutorialAndItsTasksRunInOrderToCompletion()
        {
            Scene();
            var tutorial = Tutorial<Tutorial>(TaskPrefab<TutorialTask>(), TaskPrefab<TutorialTask>(TutorialCompleteTrigger.Script));
            var ended = 0;
            tutorial.OnTutorialEnd = new UnityEngine.Events.UnityEvent();
            tutorial.OnTutorialEnd.AddListener(() => ended++);
            Engine.Run(3);

            Assert.True(manager.isTutorialRunning);
            Assert.Same(tutorial, manager.currentTutorial);
            Assert.True(tutorial.tasks[0].gameObject.activeSelf);
            Assert.True(panel.gameObject.activeSelf);

            tutorial.tasks[0].DoComplete();
            Engine.Run(2);

            var data = (TutorialData)tutorial.tutorialData.runtimeClone;
            Assert.True(data.isComplete);
            Assert.True(data.completeTime > 0);
            Assert.Equal(1, ended);
            Assert.False(manager.isTutorialRunning);
            Assert.False(panel.gameObject.activeSelf);
            Assert.Contains("event:tutorial", Logs);
        }
    
        [Fact]
        public void T7_ConditionalTutorialsAutoPlayOnlyOnceTheirResourceValueOrUiFlagAllows()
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
            byGold.comparisonMode = UnlockPointConditionalTutorial.ComparisonModes.GreaterThan;
            byGold.conditionValue = 5;
            Engine.Run(4);
            Assert.False(manager.isTutorialRunning);

            ((TechtreeResources)gold.runtimeClone).value = 5;
            Engine.Run(2);
            Assert.Same(byGold, manager.currentTutorial);
            byGold.tasks[0].DoComplete();
            Engine.Run(2);
            Assert.Null(manager.currentTutorial);

            flag.IsEnable = true;
            Engine.Run(2);
            Assert.Same(byFlag, manager.currentTutorial);
        }

        [Fact]
        public void T8_T11_HighlightTaskLocksOtherButtonsPlacesTheOverlayAndForwardsTheClickToItsTarget()
        {
            Scene();
            var hand = new GameObject("Hand").AddComponent<TutorialHand>();
            hand.handHolder = new GameObject("HandHolder", typeof(RectTransform)).GetComponent<RectTransform>();
            panel.tutorialHand = hand;
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            Button UiButton(string name)
            {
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
            task.targetPath = task.onClickEventPath = "Canvas/Shop";
            task.disableButtonPaths.Add("Canvas/Quest");
            task.handLocalPosition = new Vector3(0, -50, 0);
            task.showText = false;
            var tutorial = Tutorial<Tutorial>(prefab);
            Engine.Run(3);

            Assert.True(panel.CanvasGroup.blocksRaycasts);
            Assert.False(quest.interactable);
            Assert.True(hand.handHolder.gameObject.activeSelf);
            Assert.Equal(new Vector3(30, -10, 0), hand.handHolder.localPosition);
            Assert.Equal(new Vector2(200, 80), panel.tutorialHighlight.highlightHolder.sizeDelta);
            Assert.True(panel.tutorialHighlight.highlight.enabled);

            highlight.onClick.Invoke();
            Engine.Step();

            Assert.Equal(1, shopClicks);
            Assert.True(((TutorialData)tutorial.tutorialData.runtimeClone).isComplete);
            Assert.True(quest.interactable);
            Assert.False(hand.handHolder.gameObject.activeSelf);
            highlight.onClick.Invoke();
            Assert.Equal(1, shopClicks);
        }
}
}
