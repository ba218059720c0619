/*
 * Describes a map chunk and its enemy spawning. Spawn settings carry a per-second rate that can be
 * overridden per platform, plus a loot table of weighted enemy ids. The table draws entries by
 * weight and expands each draw into a random count of ids. The chunk also exposes placed map
 * objects, boss spawn data, music, loot tables and a random ground sprite.
 */
using Welnoria;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class MapChunkData : ScriptableObject
    {
        public List<MapObjectData> Objects;
        public List<DifficultyBaseSpawnLootTableSetting> DifficultyBaseSpawnLootTableSettings;
        public List<GlobalBaseSpawnLootTableSetting> GlobalSpawnLootTableSettings;
        public BossSpawnerData BossSpawnerData;
        public AudioClip Bgm;
        public List<Sprite> GroundBaseSprites;
        [SerializeField] private DataLibrary dataLibrary;
        [SerializeField] private EquipmentBaseLootTableData equipmentLootTable;
        [SerializeField] private ArtifactBaseLootTableData artifactLootTable;

        public Sprite GroundBaseSprite
        {
            // A new random sprite is picked on each read; the int Range excludes its max, so the
            // index stays within 0 to Count - 1.
            get => GroundBaseSprites == null || GroundBaseSprites.Count == 0
                            ? null
                            : GroundBaseSprites[UnityEngine.Random.Range(0, GroundBaseSprites.Count)];
        }

        public EquipmentBaseLootTableData EquipmentLootTable => equipmentLootTable;

        public ArtifactBaseLootTableData ArtifactLootTable => artifactLootTable;
    }

    public class SpawnLootTableSetting
    {
        /// <summary>
        /// The attribute loads data serialized under the name SpawnPerSeconds into this field,
        /// which the property of that name falls back to.
        /// </summary>
        [FormerlySerializedAs("SpawnPerSeconds")]
        public int _defaultSpawnPerSeconds;
        [Tooltip("Once 일 경우 한 번만 스폰되며, 그 이후에는 스폰되지 않습니다.")]
        public SpawnerLifespanType LifespanType;

        public int SpawnPerSeconds
        {
            get
            {
                var platform = ResolveCurrentPlatform();
                // The first entry for the resolved platform overrides the default rate; since
                // ResolveCurrentPlatform returns Steam unconditionally, only Steam entries are
                // looked up.
                var platformSetting = PlatformSpawnSettings.Find(x => x.Platform == platform);

                if (platformSetting != null)
                {
                    return platformSetting.SpawnPerSeconds;
                }

                return _defaultSpawnPerSeconds;
            }
        }

        private Common.DungeonPlatformType ResolveCurrentPlatform()
        {
            return Common.DungeonPlatformType.Steam;
        }

        public int NumPerSpawn;
        public SpawnLootTable LootTable;
        public int Lifespan = 1;
        public List<PlatformSpawnSetting> PlatformSpawnSettings = new List<PlatformSpawnSetting>();

        [System.Serializable]
        public class PlatformSpawnSetting
        {
            public TALNENIX.Common.DungeonPlatformType Platform;
            public int SpawnPerSeconds;
        }
    }

    [System.Serializable]
    public class DifficultyBaseSpawnLootTableSetting : SpawnLootTableSetting
    {
        public int Difficulty;
    }

    [System.Serializable]
    public class GlobalBaseSpawnLootTableSetting : SpawnLootTableSetting { }

    [System.Serializable]
    public class BossSpawnLootTableSetting : SpawnLootTableSetting
    {
        public Vector2 SpawnOffset;
    }

    [System.Serializable]
    public class BossSpawnerData
    {
        public BossSpawnLootTableSetting SpawnSetting;
        public List<TALNENIX.Loot.LootItemData> BossKillLoots;
    }

    [System.Serializable]
    public class WeightedEnemySpawnLootItem
    {
        public string EnemyIdToSpawn;
        public int Weight;
        public int Min;
        public int Max;
    }

    [System.Serializable]
    public class SpawnLootTable
    {
        public List<WeightedEnemySpawnLootItem> WeightedEnemySpawnLoots;
        private WeightedEnemySpawnLootItem GetLoot()
        {
            // Roulette selection subtracts each weight from a roll in 0 to total - 1 until the
            // roll goes negative. Example: weights 3 and 1 give a total of 4; rolls 0 to 2 pick
            // the first entry and roll 3 picks the second. An empty list or all-zero weights
            // yields null.
            int total = WeightedEnemySpawnLoots.Sum(x => x.Weight);
            int rnd = UnityEngine.Random.Range(0, total);
            int count = WeightedEnemySpawnLoots.Count;

            for (int i = 0; i < count; i++)
            {
                rnd -= WeightedEnemySpawnLoots[i].Weight;
                if (rnd < 0)
                {
                    return WeightedEnemySpawnLoots[i];
                }
            }
            return null;
        }

        public List<string> GetEnemyLoots(int num)
        {
            List<string> ret = new List<string>();
            List<WeightedEnemySpawnLootItem> items = new List<WeightedEnemySpawnLootItem>();
            // Draws num entries first; a num of zero or less returns an empty list.
            for (int i = 0; i < num; i++)
            {
                items.Add(GetLoot());
            }

            foreach (var data in items)
            {
                if (data != null)
                {
                    // Max is made inclusive: Min 2 and Max 4 add 2, 3 or 4 copies of the id. Null
                    // draws add nothing.
                    var count = UnityEngine.Random.Range(data.Min, data.Max + 1);
                    for (int i = 0; i < count; i++)
                    {
                        ret.Add(data.EnemyIdToSpawn);
                    }
                }
            }
            return ret;
        }
    }

    [System.Serializable]
    public class MapObjectData
    {
        public MapObjectType Type;
        public string Name = "None";
        public float X;
        public float Y;
        public bool IsRelative = true;
    }
}
