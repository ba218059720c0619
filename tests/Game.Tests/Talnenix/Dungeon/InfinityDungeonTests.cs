using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using R3;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Talnenix.Dungeon
{
    public class InfinityDungeonTests : DungeonTest
    {
        /// <summary>Difficulty 0 from the start, 1 after 2 s, 2 after 4 s, at rates 1, 2 and 3; an empty map.</summary>
        static InfinityModeConfig Config()
        {
            var config = ScriptableObject.CreateInstance<InfinityModeConfig>();
            config.Map = ScriptableObject.CreateInstance<MapChunkData>();
            config.Map.Objects = new List<MapObjectData>();
            config.Map.DifficultyBaseSpawnLootTableSettings = new List<DifficultyBaseSpawnLootTableSetting>();
            config.Map.GlobalSpawnLootTableSettings = new List<GlobalBaseSpawnLootTableSetting>();
            config.Map.BossSpawnerData = new BossSpawnerData();
            config.DifficultyConfig = new InfinityModeDifficultyConfig { DifficultyMetaList = new List<InfinityModeDifficultyMeta>() };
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

            Engine.RunSeconds(1);
            Assert.True(dungeon.IsPlaying);
            Assert.Equal(1f, dungeon.DifficultyRate);
            Engine.RunSeconds(2);
            Assert.Equal(2f, dungeon.DifficultyRate);
            Engine.RunSeconds(2);
            Assert.Equal(3f, dungeon.DifficultyRate);

            Hero.CharacterHealth.Damage(1000, null, 0, 0, Vector3.zero);
            Engine.RunSeconds(1);

            var storage = save.LocalStorage;
            Assert.Equal(1, failed);
            Assert.False(dungeon.IsPlaying);
            Assert.InRange(storage.Get(LocalSaveKey.INFINITY_MODE_BEST_TIME, 0f), 4.9f, 5.1f);
            Assert.Equal(dungeon.PlayTime, storage.Get(LocalSaveKey.INFINITY_MODE_BEST_TIME, 0f));
            Assert.True(storage.Get(LocalSaveKey.INFINITY_MODE_IS_NEW_RECORD, false));
            Assert.Equal(2, storage.Get(LocalSaveKey.INFINITY_MODE_BEST_DIFFICULTY, 1));
        }
    }
}
