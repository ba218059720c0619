/*
 * Tests the dungeon's spawners inside the arena fixture. Each test builds its enemies with Fighter
 * or Boss, fills the map's spawn settings through Arena's setup before the dungeon wakes, then
 * advances engine time with RunSeconds and counts what Enemies() returns. Table and Setting build
 * the spawn tables and their settings. The asserted counts and positions are what pin down how
 * waves, lifespans and the enemy cap behave.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TALNENIX.World;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.World
{
    public class SpawnerTests : ArenaTest
    {
        /// <summary>A spawn table that picks the enemy, count copies at each pick.</summary>
        static SpawnLootTable Table(EnemyData enemy, int count = 1) => new SpawnLootTable
        {
            WeightedEnemySpawnLoots = new List<WeightedEnemySpawnLootItem> { new WeightedEnemySpawnLootItem { EnemyIdToSpawn = enemy.initialGuid, Weight = 1, Min = count, Max = count } },
        };

        /// <summary>
        /// Each pick spawns once, every given number of seconds, and the Once lifespan is given as
        /// a count: the first test expects a lifespan of 2 to give two waves and a lifespan of 1 to
        /// give one.
        /// </summary>
        static T Setting<T>(SpawnLootTable table, int every, int lifespan) where T : SpawnLootTableSetting, new() => new T
        {
            LootTable = table, NumPerSpawn = 1, _defaultSpawnPerSeconds = every, Lifespan = lifespan, LifespanType = SpawnerLifespanType.Once,
        };

        [Fact]
        public void Map_and_global_spawners_spawn_their_waves_at_their_places_until_their_lifespans_end()
        {
            var slime = Fighter("Slime");
            var bat = Fighter("Bat");
            Arena(config =>
            {
                // Both the difficulty-based and the global waves appear at this spawner's point.
                // Fighter's default speed is 0, so the enemies stay at (300, 0).
                config.Map.Objects.Add(new MapObjectData { Type = MapObjectType.Spawner, X = 300 });
                config.Map.DifficultyBaseSpawnLootTableSettings.Add(Setting<DifficultyBaseSpawnLootTableSetting>(Table(slime, 2), every: 4, lifespan: 2));
                config.Map.GlobalSpawnLootTableSettings.Add(Setting<GlobalBaseSpawnLootTableSetting>(Table(bat), every: 4, lifespan: 1));
            });

            // The first waves arrive before the 4 s period is up: 2 slimes, since the table picks
            // 2 per pick, and 1 bat.
            Engine.RunSeconds(3.5f);
            Assert.Equal(2, Enemies().Count(e => e.InitialId == slime.initialGuid));
            Assert.Single(Enemies(), e => e.InitialId == bat.initialGuid);
            Assert.All(Enemies(), e => Assert.Equal(new Vector3(300, 0), e.transform.position));
            // At 11.5 s the slimes' second and last wave brings them to 4, while the bat's single
            // wave is spent.
            Engine.RunSeconds(8);
            Assert.Equal(4, Enemies().Count(e => e.InitialId == slime.initialGuid));
            Assert.Single(Enemies(), e => e.InitialId == bat.initialGuid);
        }

        [Fact]
        public void A_map_spawner_held_at_the_enemy_cap_keeps_its_waves_until_the_cap_allows_them()
        {
            var slime = Fighter("Slime");
            // A cap of 0, registered for the default platform, blocks every spawn.
            var performance = Set(ScriptableObject.CreateInstance<DungeonPerformanceConfigSO>(), "enemyMaxSpawnCount", 0);
            Arena(config =>
            {
                Set(TALNENIXConfigManager.Instance.DungeonGlobalConfig, "platformPerformanceConfigs",
                    new List<DungeonGlobalConfigSO.PlatformPerformanceConfig> { new() { Platform = DungeonPlatformType.Default, PerformanceConfig = performance } });
                config.Map.Objects.Add(new MapObjectData { Type = MapObjectType.Spawner, X = 300 });
                config.Map.DifficultyBaseSpawnLootTableSettings.Add(Setting<DifficultyBaseSpawnLootTableSetting>(Table(slime), every: 1, lifespan: 2));
            });
            Engine.RunSeconds(1);
            Assert.Empty(Enemies());

            // Raising the cap on the same asset lets the held waves through: two waves of one
            // slime each.
            Set(performance, "enemyMaxSpawnCount", 100);
            Engine.RunSeconds(3);
            Assert.Equal(2, Enemies().Count);
        }

        [Fact]
        public void The_boss_wave_clears_the_field_and_the_bosss_death_opens_the_chests_draws_the_drops_and_reloads_the_run()
        {
            var slime = Fighter("Slime");
            var ogre = Boss();
            var chest = Engine.NewPrefab("Chest", typeof(LootChest)).GetComponent<LootChest>();
            chest.lootActor = chest.GetComponent<LootActor>();
            var coin = Engine.NewPrefab("Coin", typeof(PickableHealPack));
            var announced = new List<DungeonAnnounceType>();
            DungeonWaveAnnounceEvent.Register(announced.Add);
            var dungeon = Arena(config =>
            {
                config.Map.GlobalSpawnLootTableSettings.Add(Setting<GlobalBaseSpawnLootTableSetting>(Table(slime), every: 5, lifespan: 1));
                config.Map.Objects.Add(new MapObjectData { X = 50 });
                config.Map.BossSpawnerData.SpawnSetting = Setting<BossSpawnLootTableSetting>(Table(ogre), every: 2, lifespan: 1);
                (config.Map.BossSpawnerData.SpawnSetting.SpawnOffset, config.Map.BossSpawnerData.SpawnSetting.LifespanType) = (new Vector2(0, 100), SpawnerLifespanType.Once);
                config.Map.BossSpawnerData.BossKillLoots = new List<LootItemData> { new LootItemData { GameObjectToLoot = coin } };
            });
            // By 1.9 s the global spawner's slime is present and the boss wave has not yet come.
            Engine.RunSeconds(1.9f);
            Assert.NotEmpty(Enemies());

            // By 2.2 s the boss wave has been announced exactly once, and the slime has been
            // cleared. The boss stands at its SpawnOffset.
            Engine.RunSeconds(0.3f);
            Assert.Equal(new[] { DungeonAnnounceType.Boss }, announced);
            var boss = Enemies().Single();
            Assert.Equal(ogre.initialGuid, boss.InitialId);
            Assert.Equal(new Vector3(0, 100), boss.transform.position);
            // The chest is placed after the boss appears, so the boss's death can be seen opening
            // it.
            var box = Object.Instantiate(chest.gameObject, new Vector3(400, 0, 0), Quaternion.identity).GetComponent<LootChest>();
            // Both spawners have a lifespan of 1, so no one joins the boss over these 2 seconds.
            Engine.RunSeconds(2);
            Assert.Single(Enemies());

            // 500 damage is more than the boss's health of 100, so this hit kills it.
            boss.GetComponent<Health>().Damage(500, Hero.gameObject, 0, 0, Vector3.zero);
            Engine.RunSeconds(1);
            // The kill loot appears within a second, before the chest is opened.
            Assert.Single(Drops<PickableHealPack>());
            Assert.False(box.IsLooted);
            Engine.RunSeconds(3.5f);
            Assert.True(box.IsLooted);
            // About 3.5 s after the chest opens, the infinity dungeon scene is current again.
            Engine.RunSeconds(3.5f);
            var navigator = MMPersistentSingleton<SceneNavigator>.Instance;
            Assert.Equal(SceneNavigatorKey.INFINITY_DUNGEON, navigator.currentScene);
            // The test expects both enemies it ever saw, the cleared slime and the boss, to count
            // as kills.
            var cache = save.LocalStorage.Get<InfinityDungeonCache>(LocalSaveKey.INFINITY_DUNGEON_CACHE, null);
            Assert.Equal(2, cache.KillCount);
            Assert.True(cache.PlayTime > 4);
        }
    }
}
