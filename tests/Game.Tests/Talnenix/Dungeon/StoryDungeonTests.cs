/*
 * Plays story-dungeon stages through the DungeonTest helpers. Enemies, waves, stages and chapters
 * are built as assets, a DungeonManager is entered on the chapter's stage, and the engine clock is
 * advanced while the tests read spawned enemies, events, the result popup and the runtime clone of
 * the dungeon tree. The tests cover wave order and clear conditions, clearing and failing,
 * continuing to an unlocked stage, a hero that is ready first, a manager with no stage, pausing,
 * music switching and resource pickups.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using Welnoria.Techtree;
using Feedbacks.TALNENIX.Audio;
using Feedbacks.TALNENIX.Events;
using TALNENIX.Scenes;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Talnenix.Dungeon
{
    public class StoryDungeonTests : DungeonTest
    {
        [Fact]
        public void A_story_stage_plays_its_waves_in_order_to_the_clear_and_its_result()
        {
            var slime = Enemy("Slime");
            var bat = Enemy("Bat");
            // Two waves: two slimes, and then one bat that spawns only after the first wave is
            // cleared.
            var stage = Stage(Wave(slime, 2), Wave(bat, 1));
            stage.Difficulty = 2;
            stage.ExpRewardRate = 1.5f;
            var tree = Chapter(stage);
            var dungeon = StoryDungeon(tree);
            var events = new List<string>();
            // Both feedbacks raise DungeonClearEvent, so the recorded order shows where the
            // feedbacks fire relative to the manager's own subscriptions.
            dungeon.OnDungeonStartFeedback = Feedback(new CGSF_DungeonClearEvent { eventType = DungeonClearEventTypes.Enter });
            dungeon.OnDungeonClearFeedback = Feedback(new CGSF_DungeonClearEvent { eventType = DungeonClearEventTypes.Clear });
            DungeonClearEvent.Register(type => events.Add(type.ToString()));
            dungeon.OnDungeonStart.Subscribe(_ => events.Add("start"));
            dungeon.OnDungeonWaveStart.Subscribe(_ => events.Add("wave"));
            dungeon.OnDungeonClear.Subscribe(_ => events.Add("clear"));

            Engine.RunSeconds(2);
            Assert.True(dungeon.IsPlaying);
            // After 2 s only the first wave's two slimes are on the map.
            Assert.Equal(new[] { slime.initialGuid, slime.initialGuid }, Enemies().Select(e => e.InitialId));
            // The stage's rates: health 10 and reward 8 made harder and richer.
            Assert.Equal(20f, Enemies()[0].MaxHealth.Value);
            Assert.Equal(24f, Enemies()[0].RewardExp.Value);
            KillAll();
            // Killing the first wave and waiting a second starts the second wave, so the bat
            // replaces the slimes.
            Engine.RunSeconds(1);
            Assert.Equal(new[] { bat.initialGuid }, Enemies().Select(e => e.InitialId));
            KillAll();
            var result = Result();

            // Enter fires before start, and Clear fires before clear, so each feedback runs ahead
            // of the matching subscription. There is one wave entry per wave.
            Assert.Equal(new[] { "Enter", "start", "wave", "wave", "Clear", "clear" }, events);
            Assert.Equal(3, dungeon.KillCount);
            Assert.False(dungeon.IsPlaying);
            Assert.True(result.ClearTitle.activeSelf);
            Assert.False(result.FailedTitle.activeSelf);
            Assert.True(result.NextStageButton.activeSelf);
            // The cleared flag is written on the runtime clone, not on the authored tree.
            Assert.True(((DungeonTree)tree.runtimeClone).GetStageNode("1-1").cleared);
        }

        [Fact]
        public void Continue_after_a_clear_enters_the_stage_the_clear_unlocked()
        {
            var tree = Chapter(Stage(Wave(Enemy("Slime"), 1)));
            var reward = ScriptableObject.CreateInstance<DungeonRewardSetting>();
            // The clear's reward unlocks stage 1-2, which is the stage Continue then enters.
            reward.UnlockStageTargets.Add(new DungeonStageTarget { dungeonTree = tree, stageNodeId = "1-2" });
            tree.GetStageNode("1-1").rewardSetting = reward;
            StoryDungeon(tree);
            Engine.RunSeconds(0.5f);
            KillAll();

            // Continue navigates to the "Dungeon" scene and passes the unlocked stage's id and
            // setting as its parameters.
            Result().OnContinueButton();
            var navigator = MMPersistentSingleton<SceneNavigator>.Instance;
            Assert.Equal("Dungeon", navigator.currentScene);
            Assert.Equal("1-2", navigator.param.stageId);
            Assert.Same(tree.GetStageNode("1-2").stageSetting, navigator.param.stageSetting);
            // The unlock, like the clear, lands on the runtime clone.
            Assert.True(((DungeonTree)tree.runtimeClone).GetStageNode("1-2").Unlocked);
        }

        [Fact]
        public void The_heros_death_fails_the_stage()
        {
            var tree = Chapter(Stage(Wave(Enemy("Slime"), 3)));
            var dungeon = StoryDungeon(tree);
            var failed = 0;
            dungeon.OnDungeonFail.Subscribe(_ => failed++);
            Engine.RunSeconds(0.7f);

            // The hero dies with three slimes still to come, so the stage fails instead of
            // clearing.
            Hero.CharacterHealth.Damage(1000, null, 0, 0, Vector3.zero);
            var result = Result();

            Assert.Equal(1, failed);
            // A failed stage returns to DungeonIdle, and its node stays uncleared on the runtime
            // clone.
            Assert.Equal(DungeonState.DungeonIdle, dungeon.CurrentDungeonState);
            Assert.False(dungeon.IsPlaying);
            Assert.True(result.FailedTitle.activeSelf);
            Assert.False(result.ClearTitle.activeSelf);
            Assert.False(((DungeonTree)tree.runtimeClone).GetStageNode("1-1").cleared);
        }

        [Fact]
        public void A_hero_ready_before_the_dungeon_manager_starts_still_plays_the_stage()
        {
            // The heroFirst option readies the hero before the manager starts, and the stage must
            // still begin and spawn its one slime.
            var dungeon = StoryDungeon(Chapter(Stage(Wave(Enemy("Slime"), 1))), heroFirst: true);
            Engine.RunSeconds(0.5f);

            Assert.True(dungeon.IsPlaying);
            Assert.Single(Enemies());
        }

        [Fact]
        public void A_dungeon_manager_made_outside_a_stage_plays_nothing()
        {
            Boot();
            Popups(ResultPrefab());
            // With no stage loaded through the navigator, the manager never plays, so even a
            // hero's death shows no result popup.
            var dungeon = Scene<DungeonManager>();
            Engine.RunSeconds(1);
            Hero.CharacterHealth.Damage(1000, null, 0, 0, Vector3.zero);
            Engine.RunSeconds(1);

            Assert.False(dungeon.IsPlaying);
            Assert.Empty(PopupManager.VisiblePopups);
        }

        [Fact]
        public void Each_wave_ends_by_its_own_clear_condition()
        {
            var slime = Enemy("Slime");
            var bat = Enemy("Bat");
            // The wait wave asks for 10 slimes, but it ends after 1.2 s whatever it has spawned.
            var wait = Wave(slime, 10, WaveClearConditionType.WAIT);
            wait.waitAmount = 1.2f;
            var kill = Wave(bat, 2, WaveClearConditionType.KILL_ENEMY);
            kill.killAmount = 1;
            var dungeon = StoryDungeon(Chapter(Stage(wait, kill)));

            // At 2.5 s, three slimes have come before the wait ran out, and the kill wave has put
            // both of its bats down.
            Engine.RunSeconds(2.5f);
            // The wait wave stops spawning when its time is up; the next wave spawns all of its enemies.
            Assert.Equal(3, Enemies().Count(e => e.InitialId == slime.initialGuid));
            Assert.Equal(2, Enemies().Count(e => e.InitialId == bat.initialGuid));
            Assert.True(dungeon.IsPlaying);

            var first = Enemies().First(e => e.InitialId == bat.initialGuid);
            // One kill meets killAmount 1, so the stage clears while one bat is still alive.
            first.Death(new RequestDeathEnemy(first.Id));
            Assert.True(Result().ClearTitle.activeSelf);
            // Clearing does not remove the survivors: three slimes and one bat remain.
            Assert.Equal(4, Enemies().Count);
        }

        [Fact]
        public void A_paused_dungeon_holds_its_clock_and_its_spawns()
        {
            var dungeon = StoryDungeon(Chapter(Stage(Wave(Enemy("Slime"), 5))));
            Engine.RunSeconds(0.3f);
            // At 0.3 s one of the five slimes has spawned, and the pause freezes both the time
            // lapse and the spawning.
            dungeon.Pause();
            var time = dungeon.DungeonTimeLapse.Value;

            Engine.RunSeconds(2);
            Assert.Equal(time, dungeon.DungeonTimeLapse.Value);
            Assert.Single(Enemies());

            dungeon.Resume();
            // After the resume, 0.6 s of play moves the clock on by more than 0.5 s and brings the
            // second slime.
            Engine.RunSeconds(0.6f);
            Assert.True(dungeon.DungeonTimeLapse.Value > time + 0.5f);
            Assert.Equal(2, Enemies().Count);
        }

        [Fact]
        public void The_stage_music_gives_way_to_the_boss_music_and_comes_back()
        {
            var stage = Stage(Wave(Enemy("Slime"), 1));
            stage.stageBGM = new AudioClip { name = "Stage", length = 60 };
            stage.bossBGM = new AudioClip { name = "Boss", length = 60 };
            StoryDungeon(Chapter(stage));
            Engine.RunSeconds(0.2f);
            Assert.Equal(new[] { "Stage" }, Music());

            // IsPlayFromStart starts the boss track, and the IsOn false feedback after it stops
            // the boss track so the stage music plays again.
            Feedback(new TALNENIX_SetDungeonBGM { BGMType = BGMType.Boss, IsPlayFromStart = true }).PlayFeedbacks();
            Assert.Equal(new[] { "Boss" }, Music());
            Feedback(new TALNENIX_SetDungeonBGM { BGMType = BGMType.Boss, IsOn = false }).PlayFeedbacks();
            Assert.Equal(new[] { "Stage" }, Music());
        }

        [Fact]
        public void Resources_picked_up_in_the_dungeon_add_up_as_earned()
        {
            var gold = ScriptableObject.CreateInstance<TechtreeResources>();
            // The resource asset is added to the library before entering, so the pickup resolves
            // to a known id.
            library.AddInitialDataObject(gold);
            var dungeon = StoryDungeon(Chapter(Stage(Wave(Enemy("Slime"), 1))));
            var drop = new GameObject("Gold").AddComponent<PickableResource>();
            drop.itemToPick = gold;
            // The amount is a private field, so it is set by reflection.
            Set(drop, "_amount", 5f);
            Engine.RunSeconds(0.2f);

            // As a magnet hands the drop to the hero, twice.
            drop.Pick(Hero);
            drop.Pick(Hero);
            // Each pickup adds its 5 to the same entry, giving 10 after two picks.
            Assert.Equal(10, dungeon.EarnedDict[gold.initialGuid]);
        }
    }
}
