/*
 * Spawns waves of enemies on a repeating timer at a position picked at random from a fixed list,
 * offset from the dungeon spawn center. Each enemy in a wave gets its own random delay, and a wave
 * stops early when the enemy cap is reached. For the Once lifespan type, each completed wave uses
 * up one unit of the lifespan.
 */
using System.Collections.Generic;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    [System.Serializable]
    public class GlobalSpawner
    {
        /// <summary>
        /// Counts the remaining waves; it is only decremented for the Once lifespan type, so other
        /// types never run out.
        /// </summary>
        [SerializeField] private int _lifespan;
        [SerializeField] private SpawnLootTableSetting _setting;
        [SerializeField] private float _timer;
        [SerializeField] private List<Vector2> _spawnPositions;

        public bool IsActive => _isActive;

        private bool _isActive = true;

        public GlobalSpawner(GlobalBaseSpawnLootTableSetting setting, List<Vector2> spawnPositions)
        {
            _setting = setting;
            _lifespan = setting.Lifespan;
            _spawnPositions = spawnPositions;
        }

        public void Update(float deltaTime)
        {
            _timer -= deltaTime;
            // _timer starts at 0, so the first Update with a positive delta spawns at once; the
            // strict < means a timer of exactly zero waits one more frame.
            if (_timer < 0)
            {
                Spawn(_setting);
            }
        }

        public void Spawn(SpawnLootTableSetting setting)
        {
            // Once the lifespan is exhausted, it is pinned at zero and no wave is spawned.
            if (_lifespan <= 0)
            {
                _lifespan = 0;
                return;
            }
            
            var spawnPosition = GetSpawnPosition();
            var spawnCenterPosition = DungeonManager.Instance.GetSpawnCenter() + spawnPosition;
            var enemies = setting.LootTable.GetEnemyLoots(setting.NumPerSpawn);
            var spawnDelay = GetSpawnDelayRandomly();
            
            foreach (var enemy in enemies)
            {
                // Returning here skips the timer reset and the lifespan decrement, so the timer
                // stays negative and the wave is retried on the next frame.
                if (EnemyManager.Instance.IsMaxEnemyCountReached)
                {
                    return;
                }
                
                DungeonManager.Instance.SpawnEnemy(enemy, spawnCenterPosition, spawnDelay, false);
                // Delays add up, staggering the wave; for three enemies with draws of 0.7, 0.8 and
                // 0.6, the delays are 0.7, 1.5 and 2.1 seconds.
                spawnDelay += GetSpawnDelayRandomly();
            }

            _timer = setting.SpawnPerSeconds;

            if (setting.LifespanType == SpawnerLifespanType.Once)
                --_lifespan;
        }

        private Vector2 GetSpawnPosition()
        {
            // The integer overload of Random.Range excludes the upper bound, so every index from 0
            // to Count-1 can be picked.
            return _spawnPositions[Random.Range(0, _spawnPositions.Count)];
        }

        private float GetSpawnDelayRandomly()
        {
            return Random.Range(0.5f, 1f);
        }
    }
}
