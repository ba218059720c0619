/*
 * Turns map object data into positioned objects, where only the Spawner type gets a spawn
 * component that is updated every frame. Each spawner counts down its own timer and looks up the
 * spawn setting for its object's difficulty from InfinityDungeonManager. An exact difficulty match
 * is used first, and above the highest key the highest setting applies. The spawner then emits a
 * staggered wave at the object's position. It keeps a per-difficulty remaining lifespan, copied at
 * construction and used up only by Once settings.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    [System.Serializable]
    public class MapObject
    {
        public string Name;
        public MapObjectType Type;
        public int Difficulty;
        public Vector2 Position;
        /// <summary>
        /// Set only when Type is Spawner; other types leave it null.
        /// </summary>
        public Spawner Spawner;

        public bool IsActive => _isActive;

        private bool _isActive = true;
        
        public MapObject()
        {
        }

        public MapObject(MapObjectData mapObjData, Dictionary<int, DifficultyBaseSpawnLootTableSetting> spawnLootTableByDifficulty)
        {
            Name = mapObjData.Name;
            Type = mapObjData.Type;
            // X and Y from the data become the offset added to the dungeon spawn center when this
            // object spawns.
            Position = new Vector2(mapObjData.X, mapObjData.Y);
            
            switch (Type)
            {
                case MapObjectType.Spawner:
                    Spawner = new Spawner(this, spawnLootTableByDifficulty);
                    break;
            }
        }

        public void SetDifficulty(int difficulty)
        {
            // Difficulty is read by Spawner.Update on every frame, so a change takes effect on the
            // next update; it is 0 until set.
            Difficulty = difficulty;
        }

        public void Update(float deltaTime)
        {
            switch (Type)
            {
                case MapObjectType.Spawner:
                        // This relies on Spawner having been built by the data constructor for
                        // this type.
                        Spawner.Update(deltaTime);
                    break;
            }
        }
    }

    [System.Serializable]
    public class Spawner
    {
        [SerializeField] private MapObject _self;
        [SerializeField] private float _timer;

        /// <summary>
        /// Remaining waves per difficulty key, filled from the setting map given at construction.
        /// </summary>
        [SerializeField]
        SerializableDictionary<int, int> _spawnLootTableLifespanByDifficulty = new SerializableDictionary<int, int>();

        public Spawner()
        {
            
        }
            
        public Spawner(
            MapObject self, 
            Dictionary<int, DifficultyBaseSpawnLootTableSetting> spawnLootTableByDifficulty)
        {
            _self = self;
            _spawnLootTableLifespanByDifficulty = new SerializableDictionary<int, int>();
            foreach (var key in spawnLootTableByDifficulty)
            {
                // Each difficulty's Lifespan is copied once here; later changes to the settings
                // are not reflected.
                _spawnLootTableLifespanByDifficulty.Add(key.Key, key.Value.Lifespan);
            }
        }

        /// <summary>
        /// 現在のDifficultyのSpawner Lifespanが0以下なら、これ以上スパーンしないはず
        /// </summary>
        public bool IsCurrentDifficultyLifespanOver(int difficulty)
        {
            var currSetting = GetDifficultyBaseSpawnSetting(difficulty);
            if (currSetting == null)
                return false;
            
            // The lookup uses the resolved setting's Difficulty, not the requested one, so a
            // difficulty above the maximum shares the maximum's count; a missing entry is not
            // treated as over.
            return _spawnLootTableLifespanByDifficulty.TryGetValue(currSetting.Difficulty, out var lifespan) && lifespan <= 0;
        }

        /// <summary>
        /// difficultyによって設定したSpawn LootのSettingを定義する
        /// 同じDifficultyが設定していないなら最大Difficultyのスパーン設定が適用される 
        /// </summary>
        private DifficultyBaseSpawnLootTableSetting GetDifficultyBaseSpawnSetting(int difficulty)
        {
            // Note: DungeonManager.InstanceをInfinityDungeonManager.Instanceにキャストして、SpawnLootTableByDifficultyを取得する
            var infinityDungeonManager = DungeonManager.Instance as InfinityDungeonManager;
            // Without an InfinityDungeonManager there is no setting, so Update counts the timer
            // down but never spawns.
            if (infinityDungeonManager == null)
                return null;

            var spawnLootTableByDifficulty = infinityDungeonManager.SpawnLootTableByDifficulty;
            // With keys {1,3,5}, a request for 3 returns setting 3, 7 returns setting 5, and 2 or
            // 0 return null because they fall in a gap or below.
            if (spawnLootTableByDifficulty.TryGetValue(difficulty, out var result))
                return result;

            if (spawnLootTableByDifficulty.Count > 0)
            {
                var maxDifficulty = int.MinValue;
                foreach (var diff in spawnLootTableByDifficulty.Keys)
                {
                    if (diff > maxDifficulty)
                        maxDifficulty = diff;
                }

                if (difficulty > maxDifficulty)
                {
                    return spawnLootTableByDifficulty[maxDifficulty];
                }
            }

            return null;
        }

        public void Update(float deltaTime)
        {
            if (IsCurrentDifficultyLifespanOver(_self.Difficulty))
                return;
            
            _timer -= deltaTime;
            if (_timer < 0)
            {
                var setting = GetDifficultyBaseSpawnSetting(_self.Difficulty);
                if (setting != null)
                {
                    var lifespan = 0;
                    // A difficulty absent from the constructor's map reads as 0 here, so it is
                    // pinned to 0 and never spawns.
                    _spawnLootTableLifespanByDifficulty.TryGetValue(setting.Difficulty, out lifespan);

                    if (lifespan <= 0)
                    {
                        _spawnLootTableLifespanByDifficulty[setting.Difficulty] = 0;
                        return;
                    }

                    // At the enemy cap nothing is spawned or counted; _timer stays below zero to retry.
                    if (EnemyManager.Instance.IsMaxEnemyCountReached)
                        return;

                    Spawn(setting);

                    // The decrement happens even when Spawn stopped early at the cap, so a partial
                    // wave still uses up one unit of a Once lifespan.
                    if (setting.LifespanType == SpawnerLifespanType.Once)
                    {
                        lifespan--;
                        _spawnLootTableLifespanByDifficulty[setting.Difficulty] = lifespan;
                    }
                }
            }
        }

        public void Spawn(SpawnLootTableSetting setting)
        {
            var spawnCenterPosition = DungeonManager.Instance.GetSpawnCenter() + _self.Position;
            
            var enemies = setting.LootTable.GetEnemyLoots(setting.NumPerSpawn);
            var spawnDelay = GetSpawnDelayRandomly();
            
            foreach (var enemy in enemies)
            {
                if (EnemyManager.Instance.IsMaxEnemyCountReached)
                {
                    return;
                }

                DungeonManager.Instance.SpawnEnemy(enemy, spawnCenterPosition, spawnDelay, false);
                spawnDelay += GetSpawnDelayRandomly();
            }
            
            // The timer is reset only after every enemy was placed; an early cap return leaves it
            // negative so Update retries on the next frame.
            _timer  = setting.SpawnPerSeconds;
        }

        private float GetSpawnDelayRandomly()
        {
            // Delays accumulate per enemy; for example, draws of 0.4, 0.8 and 0.3 give delays of
            // 0.4, 1.2 and 1.5 seconds.
            return Random.Range(0.1f, 1f);
        }
    }
}
