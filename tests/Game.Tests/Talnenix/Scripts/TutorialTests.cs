using System.Collections.Generic;
using System.Linq;
using Plugins.Analytics;
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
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
    }
}
