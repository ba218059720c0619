using System.Collections.Generic;
using Feedbacks.TALNENIX.Audio;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using Welnoria;
using Plugins.Analytics;
using Xunit;

namespace Game.Tests.Talnenix.Dungeon
{
    public class AdventureDungeonTests : DungeonTest
    {
        /// <summary>The map scene's way of holding the map the player walks.</summary>
        class Map : AdventureModeMapManager
        {
            public static void Set(AdventureModeMap map) => currentMap = map;
        }

        [Fact]
        public void An_adventure_stage_scales_difficulty_and_reward_with_its_clear_count()
        {
            var slime = Enemy("Slime");
            Boot();
            Popups();
            var stageNode = ScriptableObject.CreateInstance<AdventureModePossibleMapNode>();
            stageNode.type = AdventureModeMapType.Normal;
            stageNode.modeStage = new AdventureModeStage { waves = new List<DungeonWave> { Wave(slime, 1) }, stageBGM = new AudioClip { name = "Cave", length = 60 } };
            var nodes = new List<AdventureModeMapNode>();
            for (int i = 0; i < 3; i++)
                nodes.Add(new AdventureModeMapNode { id = i, mapNodeGuid = stageNode.GUID, nextNodes = { i + 1 } });
            Map.Set(new AdventureModeMap(nodes));
            AdventureModeMapManager.selectedNode = nodes[1];
            var clears = ScriptableObject.CreateInstance<AchievementData>();
            clears.SetProgress(12);
            new GameObject("Enhance").AddComponent<InstanceEnhanceManager>().Setting = ScriptableObject.CreateInstance<InstanceEnhanceSetting>();
            new GameObject("Analytics").AddComponent<AnalyticsPlugin>().achivement = clears;
            var hud = new GameObject("WaveHUD").AddComponent<WduInGameDungeonWaveHUD>();
            hud.waveText = hud.gameObject.AddComponent<Text>();

            var dungeon = Scene<AdventureModeDungeonManager>(m =>
            {
                m.dungeonClearCounter = clears;
                m.OnDungeonStartFeedback = Feedback(new TALNENIX_SetDungeonBGM { BGMType = BGMType.Normal, IsPlayFromStart = true });
                Set(m, "heroInventory", ScriptableObject.CreateInstance<DataLibrary>());
            });
            Engine.RunSeconds(1);

            // Half way to the map's end (1 - cos 45°) and 12 clears (two steps of 0.1) on top of 0.6.
            Assert.Equal(1.093f, dungeon.DifficultyRate, 3);
            // Two steps of 245 % on the normal node's base reward of 1.
            Assert.Equal(6, Get(dungeon, "_stageClearReward"));
            Assert.Equal(10 * dungeon.DifficultyRate, Enemies()[0].MaxHealth.Value, 3);
            Assert.EndsWith("Wave</color> 1/1", hud.waveText.text);
            Assert.Equal(new[] { "Cave" }, Music());
        }
    }
}
