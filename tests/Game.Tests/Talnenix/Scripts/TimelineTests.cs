/*
 * Each test builds one track with its clips through Timeline and calls At at chosen times. It then
 * checks what the clips did to the bound object or to the objects their exposed references point
 * at. Many tests evaluate two nearby frames inside a clip to show its action runs once per pass,
 * and a frame past the clip's end to show what happens on pause. Boss tests build a boss and hero
 * with Boss and step the engine before At; the distances moved match the engine frame's delta, not
 * the 1/60 passed to At.
 */
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using R3;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using TALNENIX;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using TweenPlayables;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.StandIn;
using UnityEngine.Timeline;
using Xunit;

namespace Game.Tests.Talnenix.Scripts
{
    /// <summary>The timeline tracks' mixers and clips, called as a playing director calls them.</summary>
    public class TimelineTests : ScriptsTest
    {
        /// <summary>
        /// The object is held as the reference's defaultValue, with no exposed name.
        /// </summary>
        static ExposedReference<T> Ref<T>(T value) where T : Object => new ExposedReference<T> { defaultValue = value };

        /// <summary>A level's hero (only its place is read) and a boss with health, moving at 6 units a second.</summary>
        static BossActor Boss(out Transform hero)
        {
            var heroObject = new GameObject("Hero");
            // The hero object is never activated, so none of its components run.
            heroObject.SetActive(false);
            Make<LevelManager>().Players.Add(heroObject.AddComponent<HeroActor>());
            hero = heroObject.transform;
            var go = new GameObject("Boss");
            // The boss is activated only after bossData and CharacterModel are set, so its
            // components start with both present.
            go.SetActive(false);
            var health = go.AddComponent<Health>();
            var boss = go.AddComponent<BossActor>();
            boss.bossData = Asset<BossData>();
            boss.CharacterModel = new GameObject("Model");
            boss.CharacterModel.transform.SetParent(go.transform);
            go.SetActive(true);
            // Set after activation: 100 of 400, so a heal has room to add.
            health.MaximumHealth = 400;
            health.SetHealth(100);
            // At 6 units a second, one engine step of 0.25 s moves the boss 1.5 units.
            boss.SetMovementSpeed(6);
            return boss;
        }

        [Fact]
        public void ActorTweenMovesTheBoundTransformAlongTheClipAndTurnsItsFacing()
        {
            Make<CharacterManager>();
            var target = new GameObject("Actor").transform;
            // Only position is active, tweening toward x 10 over the 2-second clip; rotation and
            // scale get empty parameters.
            var behaviour = Set(new ActorTweenTransformBehavior(), "position", new Vector3TweenParameter { active = true, endValue = new Vector3(10, 0, 0) });
            Set(behaviour, "rotation", new Vector3TweenParameter());
            Set(behaviour, "scale", new Vector3TweenParameter());
            Set(behaviour, "shouldControlDirection", true);
            Set(behaviour, "faceDirection", FaceDirection.Left);
            var clip = Asset<ActorTweenTransformClip>(c => Set(c, "behaviour", behaviour));
            var timeline = new Timeline(Asset<ActorTweenTransformTrack>(), target, Clip(clip, 0, 2));

            // Halfway through the clip, 1 of 2 seconds, the expected x of 5 is half of 10.
            timeline.At(1);

            Assert.Equal(new Vector3(5, 0, 0), target.localPosition);
            // Facing Left shows as a negative x scale.
            Assert.Equal(-1f, target.localScale.x);
        }

        [Fact]
        public void AnimatorControlSendsEachClipsCommandOnceAndAgainAfterTheClipEnds()
        {
            var animator = Make<Animator>();
            var timeline = new Timeline(Asset<AnimatorControlTrack>(), animator,
                Clip(Asset<AnimatorControlClip>(c => { c.actionType = AnimatorControlBehavior.ActionType.SetInt; c.parameterName = "Phase"; c.intValue = 2; }), 0, 1),
                Clip(Asset<AnimatorControlClip>(c => { c.actionType = AnimatorControlBehavior.ActionType.SetBool; c.parameterName = "Angry"; c.boolValue = true; }), 1, 1));

            timeline.At(0.5);
            // Resetting Phase shows whether the next frame sends the command again.
            animator.SetInteger("Phase", 0);
            timeline.At(0.6);
            // Still 0: the first clip sent SetInt only on its first frame.
            Assert.Equal(0, animator.GetInteger("Phase"));
            // At 1.5 the first clip has ended and the second, starting at 1, is on.
            timeline.At(1.5);
            Assert.True(animator.GetBool("Angry"));
            // Leaving the clip cleared its executed flag, so playing it again would send the
            // command again.
            Assert.False(timeline.Clip<AnimatorControlBehavior>(0).commandExecuted);
        }

        [Fact]
        public void AttackColliderIsEnabledByOneClipAndHiddenAgainByTheNext()
        {
            var collider = Make<BossAttackCollider>();
            collider.gameObject.SetActive(false);
            // No track binding: each clip reaches the collider through its exposed reference.
            var timeline = new Timeline(Asset<AttackColliderTrack>(), null,
                Clip(Asset<AttackColliderClip>(c => { c.targetComp = Ref(collider); c.condition = AttackColliderBehavior.Condition.Enable; }), 0, 1),
                Clip(Asset<AttackColliderClip>(c => { c.targetComp = Ref(collider); c.condition = AttackColliderBehavior.Condition.Disable; }), 1, 1));

            timeline.At(0.5);
            Assert.True(collider.gameObject.activeSelf);
            // Time 1.5 leaves the Enable clip and enters the Disable clip in the same frame.
            timeline.At(1.5);
            Assert.False(collider.gameObject.activeSelf);
        }

        [Fact]
        public void BossFollowsTheHeroAndTheTimelineSkipsTheRestOfTheClipOnceItIsClose()
        {
            var boss = Boss(out var hero);
            hero.position = new Vector3(10, 0, 0);
            var timeline = new Timeline(Asset<BossFollowingTrack>(), boss,
                Clip(Asset<BossFollowingClip>(c => { c.type = AnimationFollowingType.BOTH; c.threshhold = 1; }), 0, 3));

            // The engine step sets a 0.25 s frame; the boss moves 6 × 0.25 = 1.5 units toward the
            // hero at x 10.
            Engine.Step(0.25f);
            timeline.At(0.1);
            Assert.Equal(1.5f, boss.transform.position.x, 3);

            // The hero is now 0.5 away, inside the threshhold of 1.
            hero.position = boss.transform.position + Vector3.right * 0.5f;
            timeline.At(0.2);
            // The clip moved the director to its end, 0 + 3 = 3.
            Assert.Equal(3.0, timeline.Director.time);
        }

        [Fact]
        public void BossMovesToItsScreenPositionHealsByAShareOfItsMaximumOnceAndTweensByDeltas()
        {
            var camera = Make<Camera>("Main Camera");
            camera.tag = "MainCamera";
            // The camera sits at z -10, in front of the scene at z 0, so a screen position can map
            // to a world point.
            camera.transform.position = new Vector3(0, 0, -10);
            var boss = Boss(out _);
            boss.transform.position = new Vector3(-3, 0, 0);
            var positioning = new Timeline(Asset<BossPositioningTrack>(), boss,
                Clip(Asset<BossPositioningClip>(c => { c.type = PositioningType.CUSTOM_POSITION; c.customScreenPosition = new Vector2(0.5f, 0.5f); c.threshhold = 0.5f; }), 0, 2));
            // healAmount is a share of MaximumHealth: 0.25 × 400 = 100.
            var heal = new Timeline(Asset<BossHealPercentTrack>(), boss, Clip(Asset<BossHealPercentClip>(c => c.healAmount = 0.25f), 0, 2));
            var tween = new Timeline(Asset<BossTweenTransformTrack>(), boss.transform, Clip(Asset<BossTweenTransformClip>(c =>
            {
                c.position = new VectorTweenParameter { active = true, endValue = new Vector3(0, 4, 0) };
                c.rotation = new VectorTweenParameter();
                c.scale = new ScaleTweenParameter();
            }), 0, 2));

            Engine.Step(0.25f);
            // One 0.25 s step at speed 6 moves the boss 1.5 units, from x -3 to -1.5.
            positioning.At(0.25);
            heal.At(0.25);
            // A second frame in the same clip must not heal again.
            heal.At(0.5);
            // Frames at 0.5 and 1 of a 2-second tween toward y 4 reach y 1 and then y 2; applied
            // as deltas, they add up to y 2 and keep the x set by positioning.
            tween.At(0.5);
            tween.At(1);

            Assert.Equal(new Vector3(-1.5f, 2, 0), boss.transform.position);
            // 100 + 100 from the single heal.
            Assert.Equal(200, boss.CharacterHealth.CurrentHealth);
            // Within the 0.5 threshhold of the target, so the next frame ends the clip.
            boss.transform.position = new Vector3(0.2f, 0, 0);
            positioning.At(0.5);
            // The director was moved to the clip end, 0 + 2.
            Assert.Equal(2.0, positioning.Director.time);
        }

        [Fact]
        public void CharacterHealthClipsDamageOnceThenKill()
        {
            var health = Make<Health>();
            health.MaximumHealth = health.CurrentHealth = 100;
            var timeline = new Timeline(Asset<CharacterHealthTrack>(), null,
                Clip(Asset<CharacterHealthClip>(c => { c.targetHealth = Ref(health); c.condition = CharacterHealthBehavior.Condition.Damage; c.value = 30; }), 0, 1),
                Clip(Asset<CharacterHealthClip>(c => { c.targetHealth = Ref(health); c.condition = CharacterHealthBehavior.Condition.Kill; }), 1, 1));

            // Two frames in the damage clip but one 30-point hit: 100 - 30 = 70.
            timeline.At(0.2);
            timeline.At(0.4);
            Assert.Equal(70, health.CurrentHealth);
            // At 1.2 the Kill clip is on and health drops to 0.
            timeline.At(1.2);
            Assert.Equal(0, health.CurrentHealth);
        }

        /// <summary>
        /// Counts its plays and marks itself playing, so the player's IsPlaying reflects it.
        /// </summary>
        sealed class Counted : MMF_Feedback
        {
            public int Plays;
            protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1f) { Plays++; IsPlaying = true; }
        }

        [Fact]
        public void FeedbackClipPlaysItsPlayerOnceAndStopsItWhenTheTimelineEndsWhenAutoStop()
        {
            var player = Make<MMF_Player>();
            var feedback = new Counted();
            player.FeedbacksList.Add(feedback);
            var timeline = new Timeline(Asset<FeedbackTrack>(), null,
                Clip(Asset<FeedbackClip>(c => { c.feedback = Ref(player); c.autoStop = true; }), 0, 1));

            // Two frames inside the clip show the player is started once.
            timeline.At(0.2);
            timeline.At(0.4);
            Assert.Equal((1, true), (feedback.Plays, player.IsPlaying));
            // Time 2 is past the clip end of 1, so the clip pauses and autoStop stops the player.
            timeline.At(2);
            Assert.False(player.IsPlaying);
        }

        [Fact]
        public void ActivationClipsShowHideAndToggleObjectsAndSwitchComponents()
        {
            var door = new GameObject("Door");
            var light = new GameObject("Light");
            // The door starts hidden and the light visible, so each condition shows as a change.
            door.SetActive(false);
            var component = Make<PlainBehaviour>();
            var timeline = new Timeline(Asset<GameObjectActivationTrack>(), null,
                Clip(Asset<GameObjectActivationClip>(c => { c.targetObject = Ref(door); c.condition = GameObjectActivationBehavior.Condition.Activate; }), 0, 1),
                Clip(Asset<GameObjectActivationClip>(c => { c.targetObject = Ref(light); c.condition = GameObjectActivationBehavior.Condition.Toggle; }), 0, 1),
                Clip(Asset<GameObjectActivationClip>(c => { c.targetComponent = Ref<MonoBehaviour>(component); c.condition = GameObjectActivationBehavior.Condition.DisableComponent; }), 0, 1));

            timeline.At(0.2);
            // A Toggle run on every frame would flip the light back on here; the light staying off
            // shows one toggle.
            timeline.At(0.4);

            Assert.True(door.activeSelf);
            Assert.False(light.activeSelf);
            Assert.False(component.enabled);
        }

        sealed class PlainBehaviour : MonoBehaviour { }

        [Fact]
        public void PauseHeroClipFreezesTheEnemiesAndAutoResumeWakesThemAtTheClipEnd()
        {
            var enemies = Enemies();
            // One enemy, slime-1, whose state gets a presenter; the presenter's freeze and
            // unfreeze events are recorded in order.
            enemies.AddEnemy(new RequestAddEnemy("slime", "slime-1", EnemyType.Normal, Vector2.zero, 10, 10, 1, 0, 1, 1, 0, false));
            enemies.TryGetEnemy("slime-1", out var state);
            var presenter = Make<BaseEnemyPresenter>();
            state.SetEnemyPresenter(presenter);
            var events = new List<string>();
            presenter.OnFreeze.Subscribe(_ => events.Add("freeze"));
            presenter.OnUnfreeze.Subscribe(_ => events.Add("unfreeze"));
            var timeline = new Timeline(Asset<PauseHeroTrack>(), null, Clip(Asset<PauseHeroClip>(c => c.autoResume = true), 0, 1));

            timeline.At(0.2);
            timeline.At(0.4);
            // One freeze despite two frames in the clip.
            Assert.Equal(new[] { "freeze" }, events);
            // Past the clip end of 1 the pause callback fires, and autoResume unfreezes the enemy.
            timeline.At(1.2);
            Assert.Equal(new[] { "freeze", "unfreeze" }, events);
        }

        [Fact]
        public void SoundControlPlaysAClipOnceAndMutesAndStopsTheSoundsOfItsTrack()
        {
            var sounds = MMSoundManager.Instance;
            var music = new AudioClip { name = "Theme" };
            // An Sfx sound already playing, for the Mute clip to act on.
            var sfx = sounds.PlaySound(new AudioClip(), MMSoundManager.MMSoundManagerTracks.Sfx, Vector3.zero);
            // Clip 0 plays Theme looped on Music from 0 to 2, clip 1 mutes the Sfx track from 0 to
            // 1, and clip 2 stops Theme by clip from 2 to 3.
            var timeline = new Timeline(Asset<SoundControlTrack>(), null,
                Clip(Asset<SoundControlClip>(c => { c.audioClip = music; c.mmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Music; c.loop = true; }), 0, 2),
                Clip(Asset<SoundControlClip>(c => { c.action = SoundControlBehavior.SoundControlAction.Mute; c.mmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Sfx; }), 0, 1),
                Clip(Asset<SoundControlClip>(c => { c.action = SoundControlBehavior.SoundControlAction.Stop; c.targetMode = SoundControlBehavior.SoundTargetMode.ByClip; c.audioClip = music; c.mmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Music; }), 2, 1));

            timeline.At(0.2);
            timeline.At(0.4);
            // One Music sound after two frames: the play clip started it once.
            Assert.Single(sounds.GetSoundsPlaying(MMSoundManager.MMSoundManagerTracks.Music));
            Assert.True(sfx.mute);
            // At 2.2 only the Stop clip is on, and no Music sound is left.
            timeline.At(2.2);
            Assert.Empty(sounds.GetSoundsPlaying(MMSoundManager.MMSoundManagerTracks.Music));
        }
    
        [Fact]
        public void BossAsyncActionRunsTheNamedBossHandlerAndPausesItsClipOnceTheActionSucceeds()
        {
            var boss = Boss(out var hero);
            hero.position = new Vector3(10, 0, 0);
            var clip = Asset<BossAsyncActionClip>(c =>
            {
                // The handler key names the boss's hero-following action; the request runs it for
                // an ActionDuration of 0.5 s at a SpeedFactor of 1 with a Threshold of 0.1.
                c.Template.HandlerKey = "TALNENIX.World.BossActor.FollowingHero";
                c.Request = new RequestAsyncBossAction { ActionDuration = 0.5f, SpeedFactor = 1, Threshold = 0.1f };
            });
            var timeline = new Timeline(Asset<BossAsyncActionTrack>(), boss, Clip(clip, 0, 2));

            timeline.At(0.1);
            // Two engine frames of 0.25 s each, 0.5 s in all.
            Engine.Run(2, 0.25f);
            timeline.At(0.6);
            // The clip's input is still playing after the first half second.
            Assert.Equal(PlayState.Playing, timeline.Input(0).GetPlayState());
            Engine.Run(2, 0.25f);
            timeline.At(1.1);

            // The action's success paused the clip's own playable, though timeline time 1.1 is
            // still inside the clip from 0 to 2.
            Assert.Equal(PlayState.Paused, timeline.Input(0).GetPlayState());
            // The boss moved only for the 0.5 s ActionDuration: 6 × 0.5 = 3 units, not the 6 a
            // full second of engine time would give.
            Assert.Equal(3f, boss.transform.position.x, 3);
        }
}
}
