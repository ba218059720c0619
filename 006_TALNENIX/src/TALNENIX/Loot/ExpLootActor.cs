using TALNENIX.Manager;
using UnityEngine;

namespace TALNENIX.Loot
{
    /// <summary>
    /// Drops experience where this actor stands, split into stacks by the LootCreateManager.
    /// </summary>
    public class ExpLootActor : MonoBehaviour
    {
        public virtual void SpawnLoot(float exp)
        {
            if (exp <= 0f) return;
            var requests = LootCreateManager.Instance.CreateExpLoot(exp, transform.position);
            if (requests == null) return;
            foreach (var request in requests)
                LootCreateManager.Instance.Create(request);
        }
    }
}
