using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using MoreMountains.Tools;
using R3;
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
            var stage = Stage(Wave(slime, 2), Wave(bat, 1));
            var tree = Chapter(stage);
            Boot();
            MMPersistentSingleton<SceneNavigator>.Instance.param = new SceneLoadParams(tree.initialGuid, "1-1", stage);
            Popups(ResultPrefab());
            var dungeon = Scene<DungeonManager>();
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
            Assert.True(Engine.RunUntil(() => PopupManager.VisiblePopups.Count > 0, 300));

            var result = (StageResultPopup)PopupManager.VisiblePopups.Single();
            Assert.Equal(new[] { "start", "wave", "wave", "clear" }, events);
            Assert.Equal(3, dungeon.KillCount);
            Assert.False(dungeon.IsPlaying);
            Assert.True(result.ClearTitle.activeSelf);
            Assert.False(result.FailedTitle.activeSelf);
            Assert.True(result.NextStageButton.activeSelf);
            Assert.True(((DungeonTree)tree.runtimeClone).GetStageNode("1-1").cleared);
        }
    }
}
