using System.Collections.Generic;
using System.Linq;
using Feedbacks.TALNENIX.Audio;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TALNENIX.World;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using Welnoria;
using Welnoria.Techtree;
using MoreMountains.Tools;
using R3;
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

        /// <summary>
        /// The adventure dungeon scene entered on the second of three map nodes, each a normal node playing
        /// the waves to the "Cave" music, after the given clear count.
        /// </summary>
        AdventureModeDungeonManager Adventure(int clearCount, params DungeonWave[] waves)
        {
            Popups();
            var stageNode = ScriptableObject.CreateInstance<AdventureModePossibleMapNode>();
            stageNode.type = AdventureModeMapType.Normal;
            stageNode.modeStage = new AdventureModeStage { waves = new List<DungeonWave>(waves), stageBGM = new AudioClip { name = "Cave", length = 60 } };
            var nodes = new List<AdventureModeMapNode>();
            for (int i = 0; i < 3; i++)
                nodes.Add(new AdventureModeMapNode { id = i, mapNodeGuid = stageNode.GUID, nextNodes = { i + 1 } });
            Map.Set(new AdventureModeMap(nodes));
            AdventureModeMapManager.selectedNode = nodes[1];
            var clears = ScriptableObject.CreateInstance<AchievementData>();
            clears.SetProgress(clearCount);
            new GameObject("Enhance").AddComponent<InstanceEnhanceManager>().Setting = ScriptableObject.CreateInstance<InstanceEnhanceSetting>();
            new GameObject("Analytics").AddComponent<AnalyticsPlugin>().achivement = clears;
            return Scene<AdventureModeDungeonManager>(m =>
            {
                m.dungeonClearCounter = clears;
                m.OnDungeonStartFeedback = Feedback(new TALNENIX_SetDungeonBGM { BGMType = BGMType.Normal, IsPlayFromStart = true });
                Set(m, "heroInventory", ScriptableObject.CreateInstance<DataLibrary>());
            });
        }

        [Fact]
        public void An_adventure_stage_scales_difficulty_and_reward_with_its_clear_count()
        {
            var slime = Enemy("Slime");
            Boot();
            var dungeon = Adventure(12, Wave(slime, 1));
            var hud = new GameObject("WaveHUD").AddComponent<WduInGameDungeonWaveHUD>();
            hud.waveText = hud.gameObject.AddComponent<Text>();
            Engine.RunSeconds(1);

            // Half way to the map's end (1 - cos 45°) and 12 clears (two steps of 0.1) on top of 0.6.
            Assert.Equal(1.093f, dungeon.DifficultyRate, 3);
            // Two steps of 245 % on the normal node's base reward of 1.
            Assert.Equal(6, Get(dungeon, "_stageClearReward"));
            // Enemy health scales linearly with the difficulty rate from a base of 10.
            Assert.Equal(10 * dungeon.DifficultyRate, Enemies()[0].MaxHealth.Value, 3);
            Assert.EndsWith("Wave</color> 1/1", hud.waveText.text);
            Assert.Equal(new[] { "Cave" }, Music());
        }

        [Fact]
        public void An_adventure_stage_fails_on_the_heros_death_and_clears_when_its_waves_are_killed()
        {
            var slime = Enemy("Slime");
            var bat = Enemy("Bat");
            var gold = ScriptableObject.CreateInstance<TechtreeResources>();
            library.AddInitialDataObject(gold);
            Boot();
            var storage = save.LocalStorage;
            var dungeon = Adventure(7, Wave(slime, 2));
            var failed = 0;
            dungeon.OnDungeonFail.Subscribe(_ => failed++);
            Engine.RunSeconds(1);
            Hero.CharacterHealth.Damage(1000, null, 0, 0, Vector3.zero);
            Engine.RunSeconds(1);
            Assert.Equal(1, failed);
            Assert.False(dungeon.IsPlaying);
            // The help popup flag is read with a default opposite to the expected value, so each
            // assertion proves a stored value: 1 after a fail and 0 after a clear.
            Assert.Equal(1, storage.Get(LocalSaveKey.SHOULD_OPEN_HELP_POPUP, 0));

            // The map enters the node again: its two waves, the second twice as hard, at the node's rate.
            MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneNavigatorKey.ADVENTURE_MODE_DUNGEON);
            // A step lets the scene load before the node's manager is built again.
            Engine.Step();
            var hardBat = Wave(bat, 1);
            hardBat.difficulty = 2;
            dungeon = Adventure(7, Wave(slime, 2), hardBat);
            var cleared = 0;
            dungeon.OnDungeonClear.Subscribe(_ => cleared++);
            Engine.RunSeconds(1);
            // Half way (1 - cos 45°) and 7 clears (one step of 0.1) on top of 0.6.
            Assert.Equal(2, Enemies().Count);
            Assert.All(Enemies(), e => Assert.Equal(9.93, e.MaxHealth.Value, 2));
            var drop = new GameObject("Gold").AddComponent<PickableResource>();
            drop.itemToPick = gold;
            Set(drop, "_amount", 5f);
            drop.Pick(Hero);
            Assert.NotEmpty(dungeon.EarnedDict);
            KillAll();
            Engine.RunSeconds(1);
            Assert.Equal(bat.initialGuid, Enemies().Single().InitialId);
            // Only the bat wave remains, and its difficulty of 2 doubles 9.93 to 19.86.
            Assert.Equal(19.86, Enemies()[0].MaxHealth.Value, 2);
            KillAll();
            Engine.RunSeconds(1);

            Assert.Equal(1, cleared);
            Assert.False(dungeon.IsPlaying);
            Assert.Equal(0, storage.Get(LocalSaveKey.SHOULD_OPEN_HELP_POPUP, 1));
            // Clearing the stage empties the earned resources.
            Assert.Empty(dungeon.EarnedDict);
        }
    }
}
