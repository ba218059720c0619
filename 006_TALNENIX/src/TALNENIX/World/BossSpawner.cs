/*
 * Runs a one-off boss encounter on a countdown. Update lowers _timer each frame. When it reaches
 * zero, Spawn announces the boss wave, clears the current enemies and spawns every boss entry at
 * the dungeon spawn center plus the configured offset. Spawn then subscribes to the EnemyManager
 * add and remove events, and the spawner stops counting until OnBossDeath is called. OnBossDeath
 * drops the kill loot at the boss position and, unless the lifespan type is Once, restarts the
 * countdown. IsBossEnemy decides which enemies count as the boss by matching their initial id
 * against the spawn table.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;
using UnityEngine;
using TALNENIX.UI;

namespace TALNENIX.World
{
    [System.Serializable]
    public class BossSpawner
    {
        /// <summary>
        /// When this is null, Update and ResetSpawner do nothing, IsBossEnemy returns false and
        /// GetSpawnOffset returns zero.
        /// </summary>
        [SerializeField] private BossSpawnLootTableSetting _setting;
        [SerializeField] private List<LootItemData> _bossKillLoots;
        [SerializeField] private float _timer;
        /// <summary>
        /// Blocks Spawn from running again while a boss wave is out; only OnBossDeath clears it.
        /// </summary>
        [SerializeField] private bool _bossSpawned;

        public bool IsActive { get; set; } = true;

        public BossSpawner(BossSpawnerData data)
        {
            _setting = data.SpawnSetting;
            _bossKillLoots = data.BossKillLoots;
            // The first boss arrives after one full SpawnPerSeconds interval; for example, 90
            // means the boss spawns once 90 seconds of Update time have passed.
            ResetSpawner();
        }

        public void Update(float deltaTime)
        {
            if (_setting == null || !this.IsActive)
                return;
                
            _timer -= deltaTime;
            // Uses <= so a timer landing exactly on zero still fires; Spawn then sets IsActive
            // false, which stops further countdown.
            if (_timer <= 0)
            {
                Spawn(_setting);
            }
        }

        public void ResetSpawner()
        {
            if (_setting == null) return;
            _timer = _setting.SpawnPerSeconds;
            _bossSpawned = false;
            IsActive = true;
        }

        private void Spawn(SpawnLootTableSetting setting)
        {
            if (_bossSpawned || setting == null) return;

            DungeonWaveAnnounceEvent.Trigger(DungeonAnnounceType.Boss);
            // Existing enemies are cleared before the boss entries are placed, so the boss wave
            // starts on an emptied field.
            EnemyManager.Instance.ClearAllEnemy();

            var spawnCenterPosition = DungeonManager.Instance.GetSpawnCenter() + GetSpawnOffset();
            var enemies = setting.LootTable.GetEnemyLoots(setting.NumPerSpawn);
            // The delay stays at zero for every entry, so all boss entries spawn at once at the
            // same center point.
            var spawnDelay = 0f;

            foreach (var enemy in enemies)
            {
                if (string.IsNullOrEmpty(enemy)) continue;
                DungeonManager.Instance.SpawnEnemy(enemy, spawnCenterPosition, spawnDelay, false);
            }

            // Each handler detaches itself after the first event whose enemy passes IsBossEnemy,
            // so later enemies no longer reach them.
            EnemyManager.OnEnemyAdded += HandleEnemyAdded;
            EnemyManager.OnEnemyRemoved += HandleEnemyRemoved;

            _bossSpawned = true;
            _timer = 0f;
            IsActive = false; // Boss spawnのタイマーは止める
        }

        private void HandleEnemyAdded(EnemyState enemy)
        {
            if (IsBossEnemy(enemy.InitialId))
            {
                // Other spawners are halted only once a boss-table enemy is actually registered,
                // not when Spawn runs.
                DungeonManager.Instance.StopAllSpawn();
                EnemyManager.OnEnemyAdded -= HandleEnemyAdded;
            }
        }

        private void HandleEnemyRemoved(EnemyState enemy)
        {
            if (IsBossEnemy(enemy.InitialId))
            {
                EnemyManager.OnEnemyRemoved -= HandleEnemyRemoved;
            }
        }

        private Vector2 GetSpawnOffset()
        {
            if (_setting == null)
                return Vector2.zero;
            return _setting.SpawnOffset;
        }

        public bool IsBossEnemy(string enemyInitialId)
        {
            if (_setting == null || _setting.LootTable == null)
                return false;
            
            // Any enemy whose id appears among the non-null table entries counts as a boss,
            // including every entry listed there, not just one.
            return _setting.LootTable.WeightedEnemySpawnLoots
                .Where(x => x != null)
                .Select(x => x.EnemyIdToSpawn)
                .Contains(enemyInitialId);
        }

        public void OnBossDeath(Vector2 bossPosition)
        {
            _bossSpawned = false;
            // _bossSpawned is cleared and the loot is dropped before the lifespan check, so both
            // happen for every lifespan type.
            SpawnLoots(_bossKillLoots, bossPosition);
            // A Once spawner stops for good after the first boss death; its kill loot still drops.
            if (_setting.LifespanType == SpawnerLifespanType.Once)
                return;
                
            IsActive = true;
            // Restarting from the full interval means the next boss comes SpawnPerSeconds after
            // this death.
            _timer = _setting.SpawnPerSeconds;
        }

        private void SpawnLoots(List<LootItemData> lootItems, Vector2 bossPosition)
        {
            if (lootItems == null || lootItems.Count == 0)
                return;

            var lootCreateManager = LootCreateManager.Instance;
            if (lootCreateManager == null)
                return;

            var spawnPosition = bossPosition;
            var lootRequests = new List<RequestLootCreate>();

            foreach (var item in lootItems)
            {
                // Entries that are null or have a quantity of zero or less are skipped instead of
                // producing requests.
                if (item == null || item.Quantity <= 0) continue;

                switch (item.Type)
                {
                    case LootItemData.ItemType.GameObject:
                        if (item.GameObjectToLoot == null) continue;
                        // LootRequestを作成
                        lootRequests.AddRange(lootCreateManager.CreateLootRequests(
                            Common.LootActorType.LootActor, item.GameObjectToLoot, item.Quantity, spawnPosition));
                        break;
                    case LootItemData.ItemType.LootTable:
                        if (item.LootTable == null) continue;
                        // The third argument is passed as 0f, with the requested quantity placed
                        // at the boss position.
                        lootRequests.AddRange(lootCreateManager.CreateItemLootFromTable(item.LootTable, item.Quantity, 0f, spawnPosition));
                        break;
                }
            }
            
            if (lootRequests.Count == 0) return;
            
            // Every request is built first and only then created, so an empty or all-null request
            // list creates nothing.
            foreach (var request in lootRequests)
            {
                if (request == null) continue;
                
                lootCreateManager.Create(request);
            }
        }
    }
}
