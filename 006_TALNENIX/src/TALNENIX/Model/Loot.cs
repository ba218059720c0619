/*
 * Loot requests and results: RequestLootCreate describes a drop with an actor type, prefab, amount
 * and start and end points, landing where it starts unless SetExplosion gives it a separate
 * destination, and ResultFromLoot hands back a prefab with an amount.
 */
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.Model
{
    public class RequestLootCreate
    {
        public LootActorType LootActorType;
        public GameObject LootPrefab;
        public float Amount;
        public Vector3 Origin = Vector3.zero;
        public Vector3 Destination = Vector3.zero;

        /// <summary>
        /// Sets every field explicitly, with LootActor as the default actor type and both points at
        /// the world origin.
        /// </summary>
        public RequestLootCreate()
        {
            LootActorType = LootActorType.LootActor;
            LootPrefab = null;
            Amount = 0f;
            Origin = Vector3.zero;
            Destination = Vector3.zero;
        }
        
        public RequestLootCreate(LootActorType lootActorType, GameObject lootPrefab, float amount, Vector3 origin)
            :this()
        {
            LootActorType = lootActorType;
            LootPrefab = lootPrefab;
            Amount = amount;
            
            Origin = origin;
            Destination = origin;
        }

        /// <summary>
        /// Call after construction to make the loot move between two points; it replaces both
        /// points, including the origin given to the constructor.
        /// </summary>
        public void SetExplosion( Vector3 origin, Vector3 destination)
        {
            Origin = origin;
            Destination = destination;
        }
    }
    
    public class ResultFromLoot
    {
        public GameObject LootPrefab;
        public float Amount;
        
        public ResultFromLoot() { }

        public ResultFromLoot(GameObject lootPrefab, float amount)
        {
            LootPrefab = lootPrefab;
            Amount = amount;
        }
    }
}
