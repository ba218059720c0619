/*
 * Checks MMF feedbacks by putting them into a fresh MMF_Player and calling PlayFeedbacks. Each
 * case asserts the side effect on the system the feedback drives: enemy health, a sprite animator,
 * sound tracks, game events, popups, a cutscene director, scene loading and an FX pool. The class
 * also listens for MMCameraEvent, so camera events raised during a play are collected into a list.
 * Some effects only appear after Engine.Step or a stretch of simulated seconds, and the cases wait
 * for exactly that before asserting.
 */
using System.Collections.Generic;
using System.Linq;
using Cutscene;
using Dradaria.SpriteAnimators;
using Feedbacks.Fireball.Boss;
using Feedbacks.Fireball.Camera;
using Feedbacks.Fireball.Popup;
using Feedbacks.Fireball.UI;
using Feedbacks.TALNENIX.Audio;
using Feedbacks.TALNENIX.Events;
using Feedbacks.TALNENIX.FX;
using Feedbacks.TALNENIX.Scenes;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using MyBox;
using TALNENIX;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using TALNENIX.World;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.Timeline;
using Welnoria;
using Xunit;

namespace Game.Tests.Talnenix.Scripts
{
    /// <summary>MMF feedbacks played by their player's PlayFeedbacks.</summary>
    public class FeedbackTests : ScriptsTest, MMEventListener<MMCameraEvent>
    {
        /// <summary>
        /// Filled by OnMMEvent, and only while this instance is registered as a camera-event
        /// listener.
        /// </summary>
        readonly List<MMCameraEvent> cameraEvents = new List<MMCameraEvent>();

        public void OnMMEvent(MMCameraEvent e) => cameraEvents.Add(e);

        /// <summary>
        /// The feedbacks are added in argument order, which is the order one PlayFeedbacks call
        /// runs them in.
        /// </summary>
        static MMF_Player Player(params MMF_Feedback[] feedbacks)
        {
            var player = Make<MMF_Player>();
            player.FeedbacksList.AddRange(feedbacks);
            return player;
        }

        [Fact]
        public void DamageFeedbackHitsOnlyEnemiesInRangeWithAShareOfTheHerosAttackPower()
        {
            var enemies = Enemies();
            // Two enemies each have 50 health, one at x = 1 and one at x = 5 from the origin where
            // the feedback is played.
            enemies.AddEnemy(new RequestAddEnemy("slime", "near", EnemyType.Normal, new Vector2(1, 0), 50, 50, 1, 0, 1, 1, 0, false));
            enemies.AddEnemy(new RequestAddEnemy("slime", "far", EnemyType.Normal, new Vector2(5, 0), 50, 50, 1, 0, 1, 1, 0, false));
            var heroObject = new GameObject("Hero");
            // The hero object is never activated. The feedback is expected to read only its
            // attack-power stat, which is set to 20.
            heroObject.SetActive(false);
            var hero = heroObject.AddComponent<HeroActor>();
            var attack = new RuntimeStatDefinition(Constant.HeroStat.ATTACK_POWER_DEF_ID, StatValueType.Float);
            attack.ValueFloat.Value = 20;
            hero.runtimeStats.Records[Constant.HeroStat.ATTACK_POWER_DEF_ID] = new StatRecord(attack);

            // Range 2 around the origin reaches the enemy at distance 1 but not the one at 5. A
            // damage rate of 0.5 times 20 attack gives 10, so the near enemy drops from 50 to 40
            // and the far one keeps 50.
            Player(new MMF_Damage { Hero = hero, Range = 2, DamageRate = 0.5f }).PlayFeedbacks(Vector3.zero);

            enemies.TryGetEnemy("near", out var near);
            enemies.TryGetEnemy("far", out var far);
            Assert.Equal((40f, 50f), (near.Health, far.Health));
        }

        [Fact]
        public void SpriteAnimatorFeedbackShowsItsClipUntilTheClipCompletes()
        {
            var frames = Enumerable.Range(0, 2).Select(_ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToList();
            var set = Asset<SpriteAnimationObject>(s => s.SpriteAnimations.Add(new SpriteAnimation { Name = "Slash", Frames = frames, FPS = 10f, SpriteAnimationType = SpriteAnimationType.Once }));
            var animator = Make<SpriteAnimator>();
            Set(animator, "animationObject", set);
            // The renderer starts disabled, so the assertion below shows that playing the feedback
            // turns it on.
            animator.SpriteRenderer.enabled = false;
            var feedback = new MMF_SpriteAnimatorPlayer { Animator = animator, ClipName = "Slash" };
            Player(feedback).PlayFeedbacks();

            Assert.True(animator.SpriteRenderer.enabled);
            Assert.True(feedback.IsPlaying);
            // Two frames at 10 FPS give a duration of 2 / 10 = 0.2 seconds.
            Assert.Equal(0.2f, feedback.FeedbackDuration, 4);
            // Six steps of 0.05 seconds make 0.3 seconds, past the 0.2-second clip. The once-only
            // clip completes, the renderer is hidden again and the feedback stops playing.
            Engine.Run(6, 0.05f);
            Assert.False(animator.SpriteRenderer.enabled);
            Assert.False(feedback.IsPlaying);
        }

        [Fact]
        public void TrackSoundFeedbacksPlayAfterTheirDelayPauseAllButExceptedSoundsAndMuteATrack()
        {
            var sounds = Make<TALNENIXSoundManager>();
            var theme = new AudioClip { name = "Theme", length = 10 };
            // Two SFX sounds get the IDs 7 and 8, so the exception lists below can pick them out.
            var keep = sounds.PlaySound(new AudioClip { length = 10 }, MMSoundManager.MMSoundManagerTracks.Sfx, Vector3.zero, ID: 7);
            var other = sounds.PlaySound(new AudioClip { length = 10 }, MMSoundManager.MMSoundManagerTracks.Sfx, Vector3.zero, ID: 8);
            // The play action waits 0.5 seconds before the theme starts on the Music track. The
            // pause action on SFX exempts ID 7.
            var play = new TALNENIX_SoundControlOnTrack { Action = TALNENIXSoundControlAction.Play, Track = MMSoundManager.MMSoundManagerTracks.Music, ClipToTarget = theme, Delay = 0.5f };
            var pause = new TALNENIX_SoundControlOnTrack { Action = TALNENIXSoundControlAction.Pause, Track = MMSoundManager.MMSoundManagerTracks.Sfx, ExceptionIds = { 7 } };
            Player(play, pause).PlayFeedbacks();

            // Right after PlayFeedbacks the Music track is still empty because of the delay. The
            // pause, by contrast, has already stopped ID 8 and left ID 7 playing.
            Assert.Empty(sounds.GetSoundsPlaying(MMSoundManager.MMSoundManagerTracks.Music));
            Assert.False(other.isPlaying);
            Assert.True(keep.isPlaying);
            // At 0.6 seconds the 0.5-second delay has passed, and the Music track holds exactly
            // one sound, whose clip is the theme.
            Engine.RunSeconds(0.6f);
            Assert.Same(theme, sounds.GetSoundsPlaying(MMSoundManager.MMSoundManagerTracks.Music).Single().Source.clip);

            // This mute lists ID 8 as excepted, so ID 7 is muted and ID 8 is not. The step lets
            // the mute take effect before it is checked.
            Player(new TALNENIX_MuteAllSoundOnTrack { Track = MMSoundManager.MMSoundManagerTracks.Sfx, ExceptedIDs = { 8 } }).PlayFeedbacks();
            Engine.Step();
            Assert.True(keep.mute);
            Assert.False(other.mute);

            // Stopping with a 0.5-second fade empties the Music track within 0.6 seconds. The
            // track volume is back at 1 afterwards, so the fade does not leave the track turned
            // down.
            Player(new TALNENIX_SoundControlOnTrack { Action = TALNENIXSoundControlAction.Stop, Track = MMSoundManager.MMSoundManagerTracks.Music, Fade = true, FadeDuration = 0.5f }).PlayFeedbacks();
            Engine.RunSeconds(0.6f);
            Assert.Empty(sounds.GetSoundsPlaying(MMSoundManager.MMSoundManagerTracks.Music));
            Assert.Equal(1f, sounds.GetTrackVolume(MMSoundManager.MMSoundManagerTracks.Music));
        }

        [Fact]
        public void FeedbackStepsRaiseTheirGameEventsOpenAPopupPlayACutsceneAndLoadAScene()
        {
            // Registers this instance so that OnMMEvent records the camera event the feedback
            // raises.
            MMEventManager.AddListener<MMCameraEvent>(this);
            var bars = new List<BossHealthBarEventTypes>();
            var clears = new List<DungeonClearEventTypes>();
            // These delegates record only the event type, so the lists show which events fired and
            // in what order.
            BossHealthBarEvent.Delegate onBar = (type, _) => bars.Add(type);
            DungeonClearEvent.Delegate onClear = clears.Add;
            BossHealthBarEvent.Register(onBar);
            DungeonClearEvent.Register(onClear);
            // The popup object stays inactive until its canvas and database are assigned. The
            // database maps ShopPopup to a prefab holding a BasePopup.
            var popups = new GameObject("Popups");
            popups.SetActive(false);
            var popupManager = popups.AddComponent<PopupManager>();
            popupManager.Canvas = popups.AddComponent<Canvas>();
            popupManager.Database = Asset<PopupDatabase>(d => d.popup = new[] { new PopupDataEntity { type = PopupType.ShopPopup, popupPrefab = Engine.NewPrefab("Shop", typeof(BasePopup)) } });
            popups.SetActive(true);
            var bossIntro = Asset<TimelineAsset>(a => Set(a, "m_FixedDuration", 2.0));
            var cutsceneObject = new GameObject("Cutscene");
            cutsceneObject.SetActive(false);
            var cutscene = cutsceneObject.AddComponent<CutsceneAnimationHandler>();
            cutscene.director = cutsceneObject.AddComponent<PlayableDirector>();
            // The handler is given one timeline set that maps the name "BossIntro" to a 2-second
            // timeline asset.
            cutscene.bossTimelineSetList = new[] { new TimelineSet { nameToPlay = "BossIntro", timelineAsset = bossIntro } };
            cutsceneObject.SetActive(true);
            var target = Make<Character>("Target");

            // Seven feedbacks run in this order in a single PlayFeedbacks call.
            Player(new FeedbackShowBossHealthBar(), new FeedbackHideBossHealthbBar(),
                new FeedbackCameraEvent { eventType = MMCameraEventTypes.StartFollowing, targetCharacter = target },
                new CGSF_DungeonClearEvent { eventType = DungeonClearEventTypes.Clear },
                new FeedbackOpenPopup { type = PopupType.ShopPopup },
                new FeedbackPlaySpineAnimation { stateNameToPlay = "BossIntro" },
                new TALNENIX_SceneNavigatorFeedback { SceneToLoad = Set(new SceneReference(), "sceneName", "Village"), Mode = MMLoadScene.LoadingSceneModes.SceneManager }).PlayFeedbacks();
            // Listeners are removed right after the call, so the assertions rely on every event
            // being raised during PlayFeedbacks itself.
            MMEventManager.RemoveListener<MMCameraEvent>(this);
            BossHealthBarEvent.Unregister(onBar);
            DungeonClearEvent.Unregister(onClear);

            // Show comes before Hide because the feedbacks ran in that order.
            Assert.Equal(new[] { BossHealthBarEventTypes.Show, BossHealthBarEventTypes.Hide }, bars);
            Assert.Same(target, cameraEvents.Single().TargetCharacter);
            Assert.Equal(new[] { DungeonClearEventTypes.Clear }, clears);
            Assert.True(PopupManager.GetPopup(PopupType.ShopPopup).IsOpen);
            Assert.Same(bossIntro, cutscene.director.playableAsset);
            Assert.Equal(PlayState.Playing, cutscene.director.state);
            // The scene load only becomes visible as the active scene after one engine step.
            Engine.Step();
            Assert.Equal("Village", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void PooledFxReusesFreeObjectsAndRecyclesTheOldestWhenThePoolIsFull()
        {
            var spark = Engine.NewPrefab("Spark");
            var fx = new InstantiateFX { GameObjectToInstantiate = spark, CreateObjectPool = true, ObjectPoolSize = 2 };
            // The pool holds two objects, and the private maximum is set to 2 as well, so a third
            // play cannot grow the pool.
            Set(fx, "maxPoolSize", 2);
            var player = Player(fx);

            // Three plays at x = 1, 2 and 3 go into a pool of two.
            player.PlayFeedbacks(new Vector3(1, 0, 0));
            player.PlayFeedbacks(new Vector3(2, 0, 0));
            player.PlayFeedbacks(new Vector3(3, 0, 0));

            // Inactive objects are included so that an unused pooled object would still be
            // counted. Sorting by name gives a fixed order.
            var pooled = Object.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None)
                .Where(t => t.name.StartsWith("Spark-")).OrderBy(t => t.name).ToList();
            Assert.Equal(2, pooled.Count);
            // Sorted by name, the objects sit at x = 3 and x = 2. The object first placed at 1 was
            // reused for the third play, and the one at 2 stayed where it was.
            Assert.Equal(new[] { 3f, 2f }, pooled.Select(t => t.position.x));
            Assert.All(pooled, t => Assert.True(t.gameObject.activeSelf));
        }
    }
}
