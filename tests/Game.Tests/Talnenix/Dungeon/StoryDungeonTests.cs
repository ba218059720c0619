using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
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
            var tree = Chapter(Stage(Wave(slime, 2), Wave(bat, 1)));
            var dungeon = StoryDungeon(tree);
            var events = new List<string>();
            dungeon.OnDungeonStart.Subscribe(_ => events.Add("start"));
            dungeon.OnDungeonWaveStart.Subscribe(_ => events.Add("wave"));
            dungeon.OnDungeonClear.Subscribe(_ => events.Add("clear"));

            Engine.RunSeconds(2);
            Assert.True(dungeon.IsPlaying);
            Assert.Equal(new[] { slime.initialGuid, slime.initialGuid }, Enemies().Select(e => e.InitialId));
            KillAll();
            Engine.RunSeconds(1);
            Assert.Equal(new[] { bat.initialGuid }, Enemies().Select(e => e.InitialId));
            KillAll();
            var result = Result();

            Assert.Equal(new[] { "start", "wave", "wave", "clear" }, events);
            Assert.Equal(3, dungeon.KillCount);
            Assert.False(dungeon.IsPlaying);
            Assert.True(result.ClearTitle.activeSelf);
            Assert.False(result.FailedTitle.activeSelf);
            Assert.True(result.NextStageButton.activeSelf);
            Assert.True(((DungeonTree)tree.runtimeClone).GetStageNode("1-1").cleared);
        }

        [Fact]
        public void The_heros_death_fails_the_stage()
        {
            var tree = Chapter(Stage(Wave(Enemy("Slime"), 3)));
            var dungeon = StoryDungeon(tree);
            var failed = 0;
            dungeon.OnDungeonFail.Subscribe(_ => failed++);
            Engine.RunSeconds(0.7f);

            Hero.CharacterHealth.Damage(1000, null, 0, 0, Vector3.zero);
            var result = Result();

            Assert.Equal(1, failed);
            Assert.Equal(DungeonState.DungeonIdle, dungeon.CurrentDungeonState);
            Assert.False(dungeon.IsPlaying);
            Assert.True(result.FailedTitle.activeSelf);
            Assert.False(result.ClearTitle.activeSelf);
            Assert.False(((DungeonTree)tree.runtimeClone).GetStageNode("1-1").cleared);
        }
    }
}
