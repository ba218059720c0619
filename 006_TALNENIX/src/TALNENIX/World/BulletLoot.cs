/*
 * On a target hit, rolls against spawnLootRate. On success it asks LootCreateManager for items
 * from the dungeon loot table and creates each request at a random point in a ring around this
 * object.
 */
using TALNENIX.Loot;
using TALNENIX.Manager;
using Dradaria;
using UnityEngine;
using MoreMountains.Tools;

namespace TALNENIX.World
{
    public class BulletLoot : MonoBehaviour
    {
        public Vector2 spawnRangeMinMax;
        public float spawnLootRate;

        [Tooltip("한 번에 생성할 최대 아이템 개수")]
        public int maxItemsPerSpawn = 1;

        public DungeonLootTableSetting lootTables;

        void SpawnLoot(float dropRateBonus)
        {
            // With no table set, the config table is stored and this call spawns nothing; later
            // rolls use it.
            if (lootTables == null)
            {
                lootTables = TALNENIXConfigManager.Instance.DungeonLootTableSetting;
                return;
            }

            // 랜덤 개수 계산: 1 ~ maxItemsPerSpawn
            int spawnCount = Random.Range(1, maxItemsPerSpawn + 1);

            Vector3 centerPos = transform.position;
            float randRange = Random.Range(spawnRangeMinMax.x, spawnRangeMinMax.y);
            // Normalizing the random point keeps only its direction, so the drop lands at a
            // distance between spawnRangeMinMax.x and .y, e.g. between 1 and 3 units for (1, 3).
            Vector3 randomPos = Random.insideUnitCircle;
            randomPos.Normalize();
            randomPos *= randRange;
            randomPos += centerPos;

            // 아이템 생성 요청 리스트 생성 (stackable 아이템의 경우 여러 개의 요청이 생성될 수 있음)
            var lootRequests = LootCreateManager.Instance.CreateItemLootFromTable(lootTables, spawnCount, dropRateBonus, randomPos);

            // 각 요청을 순회하며 아이템 생성 처리
            if (lootRequests != null && lootRequests.Count > 0)
            {
                D.Log($"BulletLoot: Spawned {lootRequests.Count} loot item(s){(lootRequests.Count > 1 ? " (stack split with explosion)" : "")}");
            }
            foreach (var loot in lootRequests)
            {
                LootCreateManager.Instance.Create(loot);
            }
        }

        /// <summary>
        /// True when the uniform roll is below spawnLootRate, so a rate of 0.25 drops loot about a
        /// quarter of the time.
        /// </summary>
        bool RandRoll() => Random.Range(0f, 1f) - spawnLootRate < 0;

        public void OnBulletHitTarget(Bullet bullet)
        {
            if (RandRoll())
            {
                SpawnLoot(bullet.DropRateBonus);
            }
        }

        void OnDrawGizmos()
        {
            // 정상 범위
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, spawnRangeMinMax.x);
            Gizmos.DrawWireSphere(transform.position, spawnRangeMinMax.y);
        }
    }
}
