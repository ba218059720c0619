/*
 * Checks scene components through the way a scene reaches them: lifecycle steps, button clicks,
 * enabling an object, or direct calls that a UnityEvent would make. Objects are built in code,
 * with private fields filled through Set. Many objects stay inactive until their references are
 * assigned, and Engine.Step runs the start-up code before any calls are made. Each case then
 * asserts a visible result, such as text, alpha, fill amounts, saved values, log lines, animation
 * state or playing sounds.
 */
using System.Collections.Generic;
using System.Linq;
using Cutscene;
using Dradaria.SpriteAnimators;
using EnhancedUI.EnhancedScroller;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using Plugins;
using Plugins.Analytics;
using Spine.Unity;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.World;
using UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Welnoria;
using Xunit;

namespace Game.Tests.Talnenix.Scripts
{
    /// <summary>Components a scene holds, reached by their lifecycle, a click or the UnityEvent that calls them.</summary>
    public class SceneScriptTests : ScriptsTest
    {
        [Fact]
        public void TextHelpersShowTheVersionAFormattedValueAFittedFontAndWaveMarkersFollowTheirState()
        {
            // VersionInfo on the same object is expected to write Application.version into this
            // Text.
            var version = Make<Text>("Version");
            version.gameObject.AddComponent<VersionInfo>();
            var formatted = Make<FormattedValueText>();
            Set(formatted, "text", formatted.gameObject.AddComponent<Text>());
            // The value 3 formats to "3.0s" with "{0:0.0}s", and removing ".0" leaves "3s".
            Set(formatted, "format", "{0:0.0}s");
            Set(formatted, "removeString", ".0");
            // Ten characters that overflow horizontally in a 100 by 50 rect, with a base font size
            // of 40. The fitter is expected to shrink the font to 20.
            var label = new GameObject("Label", typeof(RectTransform)).AddComponent<Text>();
            label.text = "ABCDEFGHIJ";
            label.horizontalOverflow = HorizontalWrapMode.Overflow;
            ((RectTransform)label.transform).sizeDelta = new Vector2(100, 50);
            var fitter = label.gameObject.AddComponent<Utils.TextSizeFitter>();
            Set(fitter, "_text", label);
            Set(fitter, "_baseFontSize", 40);
            Set(fitter, "_textRectRectTransform", label.transform);
            var icon = Make<WaveIcon>();
            // Each object is stored in the icon field of the same name, spelling included, so the
            // array order is past, current, future.
            var parts = new[] { "past", "current", "furture" }.Select(n => { var go = new GameObject(n); Set(icon, n, go); return go; }).ToArray();
            // One step runs the components' start-up code before UpdateDisplay and SetCurrent are
            // called.
            Engine.Step();

            formatted.UpdateDisplay(3f);
            icon.SetCurrent();

            Assert.Equal(Application.version, version.text);
            Assert.Equal(20, label.fontSize);
            Assert.Equal("3s", formatted.GetComponent<Text>().text);
            // SetCurrent leaves only the "current" marker active.
            Assert.Equal(new[] { false, true, false }, parts.Select(p => p.activeSelf));
        }

        [Fact]
        public void PluginManagerInitializesItsChildPluginsWhichOnlyLogAndSaveTheStage()
        {
            // The save manager must exist, because UpdateStage writes the stage ID to local
            // storage.
            SaveLoad();
            var manager = Make<PluginManager>();
            var analytics = new GameObject("Analytics").AddComponent<AnalyticsPlugin>();
            // Both plugins are children of the manager; Init is expected to find and register
            // exactly these two.
            analytics.transform.SetParent(manager.transform);
            analytics.achivement = Asset<AchievementData>();
            var ps5 = new GameObject("PS5").AddComponent<PS5ActivityPlugin>();
            ps5.transform.SetParent(manager.transform);

            manager.Init();
            manager.Get<AnalyticsPlugin>().SetUserInfo(1, "p1", 3);
            // UpdateStage stores "1-2" under CURRENT_STAGE_ID, as the storage assertion below
            // shows.
            manager.Get<AnalyticsPlugin>().UpdateStage(new SceneLoadParams("Chapter1", "1-2", null));
            // The log line carries the event name, the stage ID "1-2" from the previous call, the
            // time 12.5 and "clear".
            manager.Get<AnalyticsPlugin>().PlayEnd("stage_end", 12.5f, "clear");
            // A Complete activity for stage 3 is expected to log a message containing
            // "stage_clear_3".
            manager.Get<PS5ActivityPlugin>().UpdateStageActivity(PS5ActivityPlugin.StageActivityState.Complete, 3);

            Assert.Equal(2, manager.Plugins.Count);
            Assert.Equal("1-2", TALNENIXSaveLoadManager.Instance.LocalStorage.Get<string>(LocalSaveKey.CURRENT_STAGE_ID, null));
            Assert.Contains("event:stage_end,0,1-2,12.5,clear", Logs);
            Assert.Contains(Logs, l => l.Contains("stage_clear_3"));
        }

        [Fact]
        public void BossNameAnimationIsMadeOnceAndReusedAndSpineSpriteAndEnemyHandlersPlayOrFreeze()
        {
            var names = Make<BossNameAnimationHandler>();
            names.attachment = names.transform;
            names.bossNameList = new List<BossNameSet> { new BossNameSet { nameToPlay = "Golem", animatorToPlay = Engine.NewPrefab("GolemName", typeof(Animator)).GetComponent<Animator>() } };
            var spine = Make<SkeletonGraphic>();
            var skeleton = spine.gameObject.AddComponent<SkeletonAnimationHandler>();
            var sprites = Make<SpriteAnimator>();
            var kiki = Make<KikiTimelineAnimationController>();
            Set(kiki, "spriteAnimator", sprites);
            var enemyObject = new GameObject("Enemy");
            // The enemy stays inactive until all its components and the brain prefab are present,
            // so its set-up code finds them.
            enemyObject.SetActive(false);
            enemyObject.AddComponent<Health>();
            enemyObject.AddComponent<TopDownController2D>();
            enemyObject.AddComponent<BaseEnemyPresenter>();
            var enemy = enemyObject.AddComponent<EnemyActor>();
            enemy.enemyBrainPrefab = Engine.NewPrefab("Brain", typeof(AIBrain)).GetComponent<AIBrain>();
            enemyObject.SetActive(true);
            var pause = Make<EnemyPause>();

            names.Play("Golem");
            // Playing "Golem" twice still leaves a single Animator instance named "Golem" under
            // the attachment, so the second call reuses the first.
            names.Play("Golem");
            skeleton.Play("Roar");
            kiki.PlayWalkAnimation();
            // StopLegion is expected to freeze the enemy and switch its brain off. ActiveLegion
            // restores the Normal condition and the brain.
            pause.StopLegion();

            Assert.Single(names.transform.GetComponentsInChildren<Animator>());
            Assert.Equal("Golem", names.transform.GetChild(0).name);
            Assert.Equal("Roar", spine.AnimationState.GetCurrent(0).Animation.Name);
            Assert.Equal(CharacterStates.CharacterConditions.Frozen, enemy.ConditionState.CurrentState);
            Assert.False(enemy.ActiveBrain);
            pause.ActiveLegion();
            Assert.Equal(CharacterStates.CharacterConditions.Normal, enemy.ConditionState.CurrentState);
            Assert.True(enemy.ActiveBrain);
        }

        [Fact]
        public void ReelSpinsUntilStoppedThenEasesOntoTheCellAfterTheResult()
        {
            var go = new GameObject("Reel", typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(36, 108);
            var scroller = go.AddComponent<EnhancedScroller>();
            var reel = go.AddComponent<StoryModeSlotMachineController>();
            reel.myScroller = scroller;
            reel.slotSymbols = Enumerable.Range(0, 5).Select(_ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToList();
            var cell = Engine.NewPrefab("Cell", typeof(RectTransform), typeof(StoryModeSlotMachineView), typeof(Image));
            cell.GetComponent<StoryModeSlotMachineView>().symbolImage = cell.GetComponent<Image>();
            reel.cellViewPrefab = cell.GetComponent<StoryModeSlotMachineView>();
            // Two frames let the scroller lay out its cells before spinning starts.
            Engine.Run(2);

            reel.StartSpin();
            var start = scroller.ScrollPosition;
            Engine.Run(3);
            // While spinning, the scroll position grows from frame to frame.
            Assert.True(scroller.ScrollPosition > start);
            // After StopSpin(3) with a snap time of 30, the reel is still Stopping at 2 seconds.
            // By 4.1 seconds it is Idle and resting at scroll position 36.
            reel.SetSnapTime(30);
            reel.StopSpin(3);
            Engine.RunSeconds(2f);
            Assert.Equal(StoryModeSlotMachineController.SlotState.Stopping, reel.CurrentState);
            Engine.RunSeconds(2.1f);

            Assert.Equal(StoryModeSlotMachineController.SlotState.Idle, reel.CurrentState);
            Assert.Equal(36f, scroller.ScrollPosition);
        }

        [Fact]
        public void ButtonClickAndObjectEnablePlayTheirUiSounds()
        {
            var sounds = MMSoundManager.Instance;
            var click = new AudioClip { name = "Click", length = 1 };
            var open = new AudioClip { name = "Open", length = 1 };
            var button = Make<Button>("Button");
            button.gameObject.AddComponent<SoundOnClick>().soundClip = click;
            var panel = new GameObject("Panel");
            panel.SetActive(false);
            panel.AddComponent<SoundOnEnable>().enableSoundClip = open;
            // One step runs the button and panel components' start-up code before the click and
            // the enable.
            Engine.Step();

            // The click sound starts first and the enable sound second, which is the order they
            // show on the UI track.
            button.onClick.Invoke();
            panel.SetActive(true);

            var playing = sounds.GetSoundsPlaying(MMSoundManager.MMSoundManagerTracks.UI).Select(s => s.Source.clip);
            Assert.Equal(new[] { click, open }, playing);
            // Disabling the panel again removes its sound from the UI track and leaves the click
            // sound.
            panel.SetActive(false);
            Assert.Equal(new[] { click }, sounds.GetSoundsPlaying(MMSoundManager.MMSoundManagerTracks.UI).Select(s => s.Source.clip));
        }

        [Fact]
        public void ProgressBarsFillTheirImagesAndScaleTheirSprite()
        {
            var bar = Make<ProgressBar>();
            Image Part(string name)
            {
                var image = new GameObject(name, typeof(RectTransform)).AddComponent<Image>();
                image.rectTransform.sizeDelta = new Vector2(10, 10);
                return image;
            }
            bar.foregroundBarStart = Part("Start");
            bar.foregroundBarMiddle = Part("Middle");
            bar.foregroundBarEnd = Part("End");
            bar.valueText = Make<Text>();
            var sprite = Make<SpriteProgressBar>();
            sprite.foregroundSprite = sprite.gameObject.AddComponent<SpriteRenderer>();
            sprite.maximumWidth = 4;

            // Half progress over start, middle and end fills the start fully, the middle halfway
            // and leaves the end empty: 1, 0.5 and 0.
            bar.SetProgressByPercent(0.5f, ProgressBarType.StartMiddleEnd);
            // The value 3 of 4 gives 0.75. The check formats 0.75 with "P0" in the current
            // culture, so it matches whatever percent text that culture produces.
            bar.SetValue(3, 4);
            // A progress of 0.25 times the maximum width of 4 gives a sprite width of 1.
            sprite.UpdateBar(0.25f);

            Assert.Equal(new[] { 1f, 0.5f, 0f }, new[] { bar.foregroundBarStart, bar.foregroundBarMiddle, bar.foregroundBarEnd }.Select(i => i.fillAmount));
            Assert.Equal(0.75f.ToString("P0"), bar.valueText.text);
            Assert.Equal(1f, sprite.foregroundSprite.size.x);
        }

        [Fact]
        public void StageCheckerTellsAFirstClearFromTheRuntimeTree()
        {
            var library = Asset<DataLibrary>();
            var tree = Asset<DungeonTree>(t =>
            {
                t.title = "Chapter2";
                // Chapter 2 holds stage 2-1 marked cleared and stage 2-2 not cleared.
                t.stageNodes.Add(new StageNode { stageID = "2-1", cleared = true });
                t.stageNodes.Add(new StageNode { stageID = "2-2" });
            });
            library.AddInitialDataObject(tree);
            var checker = Make<WduStageChecker>();
            checker.dataLibrary = library;
            // One step lets the checker start up with its data library before the checks run.
            Engine.Step();

            // Chapter 2, stage 1 is already cleared, so it is not a first clear; stage 2 is not
            // cleared, so it is.
            Assert.False(checker.CheckIsClearFirstTime(2, 1));
            Assert.True(checker.CheckIsClearFirstTime(2, 2));
        }

        [Fact]
        public void FloorCounterShowsTheClearCountInTheCurrentLanguage()
        {
            // The "floor" entry in the "UI" table is "Floor {0}", and the counter's progress of 7
            // fills the placeholder.
            UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.SetEntry("UI", "floor", "Floor {0}");
            var presenter = Make<InfinityModeFloorPresenter>();
            presenter.floorPresenterText = presenter.gameObject.AddComponent<Text>();
            presenter.floorPresenterLocalization = Asset<global::Welnoria.Localization.UILocalization>(l => l.initialGuid = "floor");
            presenter.clearCounter = Asset<AchievementData>();
            presenter.clearCounter.SetProgress(7);
            var localization = Make<TALNENIXLocalizationManager>();
            // The localization manager is given the "UI" table, so Init can resolve the
            // presenter's entry.
            Set(localization, "_stringTables", new List<UnityEngine.Localization.LocalizedStringTable> { new UnityEngine.Localization.LocalizedStringTable { TableReference = "UI" } });
            SaveLoad();

            // Init is expected to refresh the presenter, giving "Floor 7".
            localization.Init();

            Assert.Equal("Floor 7", presenter.floorPresenterText.text);
        }
    }
}
