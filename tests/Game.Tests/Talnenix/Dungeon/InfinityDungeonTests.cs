/*
 * Exercises infinity-mode runs through the DungeonTest fixture. Config builds a run with an empty
 * map and a difficulty rate that steps with time. Each test boots, opens the popup layer and an
 * InfinityDungeonManager scene, advances the engine clock, and then reads the manager and the
 * save's local storage. The first test checks the rate steps and the records written when the hero
 * dies. The second lets a boss die, follows the scene reload, and checks that the time and kills
 * carry into the reloaded run and that its cache entry is gone after the death.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.Dungeon
{
    public class InfinityDungeonTests : DungeonTest
    {
        /// <summary>Difficulty 0 from the start, 1 after 2 s, 2 after 4 s, at rates 1, 2 and 3; an empty map.</summary>
        static InfinityModeConfig Config()
        {
            var config = ScriptableObject.CreateInstance<InfinityModeConfig>();
            // Every spawn list is empty, so only the boss setting, when a test fills it, can put
            // an enemy on the map.
            config.Map = ScriptableObject.CreateInstance<MapChunkData>();
            config.Map.Objects = new List<MapObjectData>();
            config.Map.DifficultyBaseSpawnLootTableSettings = new List<DifficultyBaseSpawnLootTableSetting>();
            config.Map.GlobalSpawnLootTableSettings = new List<GlobalBaseSpawnLootTableSetting>();
            config.Map.BossSpawnerData = new BossSpawnerData();
            config.DifficultyConfig = new InfinityModeDifficultyConfig { DifficultyMetaList = new List<InfinityModeDifficultyMeta>() };
            // For i = 0, 1, 2 this adds metas starting at 0, 2 and 4 seconds with rates 1, 2 and
            // 3.
            for (int i = 0; i < 3; i++)
                config.DifficultyConfig.DifficultyMetaList.Add(new InfinityModeDifficultyMeta { Difficulty = i, DifficultyRate = i + 1, Start = 2 * i });
            config.PlayRewardConfig = ScriptableObject.CreateInstance<InfinityModePlayRewardConfig>();
            config.PlayRewardConfig.Rewards = new List<InfinityModePlayRewardData>();
            return config;
        }

        [Fact]
        public void An_infinity_run_steps_its_difficulty_with_time_and_records_its_best_time_when_the_hero_dies()
        {
            Boot();
            Popups();
            var dungeon = Scene<InfinityDungeonManager>(m => m.Config = Config());
            var failed = 0;
            dungeon.OnDungeonFail.Subscribe(_ => failed++);

            // At 1 s only the Start 0 meta has begun, so the rate is 1. At 3 s the Start 2 meta
            // gives 2, and at 5 s the Start 4 meta gives 3.
            Engine.RunSeconds(1);
            Assert.True(dungeon.IsPlaying);
            Assert.Equal(1f, dungeon.DifficultyRate);
            Engine.RunSeconds(2);
            Assert.Equal(2f, dungeon.DifficultyRate);
            Engine.RunSeconds(2);
            Assert.Equal(3f, dungeon.DifficultyRate);

            // The 1000-point hit kills the hero, and the extra second lets the fail handling and
            // its saving run.
            Hero.CharacterHealth.Damage(1000, null, 0, 0, Vector3.zero);
            Engine.RunSeconds(1);

            var storage = save.LocalStorage;
            Assert.Equal(1, failed);
            Assert.False(dungeon.IsPlaying);
            // The clock stops at the death about 5 s in, so the best time lands near 5 and equals
            // PlayTime exactly. The defaults passed to Get only appear when nothing was stored.
            Assert.InRange(storage.Get(LocalSaveKey.INFINITY_MODE_BEST_TIME, 0f), 4.9f, 5.1f);
            Assert.Equal(dungeon.PlayTime, storage.Get(LocalSaveKey.INFINITY_MODE_BEST_TIME, 0f));
            Assert.True(storage.Get(LocalSaveKey.INFINITY_MODE_IS_NEW_RECORD, false));
            // Difficulty 2 is the highest meta the run reached before the hero died.
            Assert.Equal(2, storage.Get(LocalSaveKey.INFINITY_MODE_BEST_DIFFICULTY, 1));
        }

        [Fact]
        public void An_infinity_run_reloaded_after_its_boss_goes_on_with_its_time_and_kills_until_the_hero_dies()
        {
            var ogre = Enemy("Ogre", EnemyType.Boss);
            // The same map in both scenes: its boss comes after 3 s.
            InfinityModeConfig BossMap()
            {
                var config = Config();
                // With a three-second spawn interval and exactly one ogre per spawn, the boss
                // appears once within the first 3.5 s.
                config.Map.BossSpawnerData.SpawnSetting = new BossSpawnLootTableSetting { _defaultSpawnPerSeconds = 3, NumPerSpawn = 1, LootTable = new SpawnLootTable
                {
                    WeightedEnemySpawnLoots = new List<WeightedEnemySpawnLootItem> { new WeightedEnemySpawnLootItem { EnemyIdToSpawn = ogre.initialGuid, Weight = 1, Min = 1, Max = 1 } },
                } };
                return config;
            }
            Boot();
            Popups();
            Scene<InfinityDungeonManager>(m => m.Config = BossMap());
            // At 3.5 s the boss has spawned once, and KillAll kills it.
            Engine.RunSeconds(3.5f);
            KillAll();
            // The boss's death holds the clock while the chests open, then the scene reloads.
            Engine.RunSeconds(8);
            Assert.Equal(SceneNavigatorKey.INFINITY_DUNGEON, MMPersistentSingleton<SceneNavigator>.Instance.currentScene);
            // The old manager is gone, which shows the scene really reloaded instead of staying
            // open.
            Assert.Null(Object.FindObjectOfType<InfinityDungeonManager>());

            // What the reloaded scene holds.
            Popups();
            // The reloaded scene needs the same config so that it continues the same map.
            var dungeon = Scene<InfinityDungeonManager>(m => m.Config = BossMap());
            Engine.RunSeconds(1);
            Assert.Equal(1, dungeon.KillCount);
            // The 3.5 s played before the boss's death plus the 1 s just run give about 4.5, so
            // the 8 s of chests and reloading are not counted.
            Assert.InRange(dungeon.PlayTime, 4.4f, 4.6f);

            Hero.CharacterHealth.Damage(1000, null, 0, 0, Vector3.zero);
            Engine.RunSeconds(1);
            var storage = save.LocalStorage;
            Assert.Equal(dungeon.PlayTime, storage.Get(LocalSaveKey.INFINITY_MODE_BEST_TIME, 0f));
            // Once the run ends in a death, its carried-over cache is removed, so a later run
            // starts fresh.
            Assert.False(storage.Has(LocalSaveKey.INFINITY_DUNGEON_CACHE));
        }
    }
}
