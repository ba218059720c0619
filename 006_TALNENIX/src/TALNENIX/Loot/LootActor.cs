/*
 * Turns each entry of LootItems into creation requests from the LootCreateManager singleton, then
 * has the manager create them. A GameObject entry passes its prefab and Quantity under the
 * LootActor type; a LootTable entry passes its table, Quantity and the drop-rate bonus for the
 * manager to roll.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.Loot
{
    /// <summary>
    /// Drops this actor's loot where it stands (an enemy on death, a chest when opened).
    /// </summary>
    public class LootActor : MonoBehaviour
    {
        public List<LootItemData> LootItems = new List<LootItemData>();

        /// <summary>
        /// Queues every item in LootItems with the LootCreateManager; table rolls get the bonus.
        /// </summary>
        public virtual void SpawnLoot(float dropRateBonus)
        {
            if (LootItems == null || LootItems.Count == 0) return;
            var lootCreateManager = LootCreateManager.Instance;
            var requests = new List<RequestLootCreate>();
            Vector3 position = transform.position;

            foreach (var item in LootItems)
            {
                // Null entries and a Quantity of zero or less add no requests, so the manager
                // never gets a non-positive count.
                if (item == null || item.Quantity <= 0) continue;
                switch (item.Type)
                {
                    case LootItemData.ItemType.GameObject:
                        // Here continue goes on to the next item, skipping the break.
                        if (item.GameObjectToLoot == null) continue;
                        requests.AddRange(lootCreateManager.CreateLootRequests(LootActorType.LootActor, item.GameObjectToLoot, item.Quantity, position));
                        break;
                    case LootItemData.ItemType.LootTable:
                        if (item.LootTable == null) continue;
                        requests.AddRange(lootCreateManager.CreateItemLootFromTable(item.LootTable, item.Quantity, dropRateBonus, position));
                        break;
                }
            }

            // Creation starts only after every entry has been turned into requests, all at the
            // position read once above.
            foreach (var request in requests)
                lootCreateManager.Create(request);
        }
    }
}
