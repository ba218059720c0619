/*
 * Maps a loot amount to a size tier and a per-stack amount, using threshold tables kept per actor
 * type in an asset. Both lookups sort the actor's thresholds from largest to smallest and stop at
 * the first one the amount reaches. An unknown actor type or an amount below every threshold falls
 * back to a fixed result.
 */
using TALNENIX.Common;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class LootSizeConfigSetting : ScriptableObject
    {
        public SerializableDictionary<LootActorType, SerializableDictionary<LootSizeType, int>> Configs = new();

        public LootSizeType GetLootSizeType(LootActorType lootActorType, float amount)
        {
            if (Configs.TryGetValue(lootActorType, out var configs))
            {
                // Descending order makes the first match the largest threshold not above amount;
                // with tiers A=1, B=10 and C=50, an amount of 30 skips C and returns B.
                foreach (var kvp in configs.OrderByDescending(x => x.Value))
                {
                    if (amount >= kvp.Value)
                    {
                        return kvp.Key;
                    }
                }
            }

            // Reached when the actor type has no table or the amount is below every threshold, for
            // example 0 or a negative amount.
            return LootSizeType.Size_1;
        }

        public int GetOptimalAmountPerStack(LootActorType actorType, float amount)
        {
            if (Configs.TryGetValue(actorType, out var configs))
            {
                foreach (var kvp in configs.OrderByDescending(x => x.Value))
                {
                    if (amount >= kvp.Value)
                    {
                        // Returns the threshold itself rather than the tier, so with the same
                        // table an amount of 30 yields 10.
                        return kvp.Value;
                    }
                }
            }
            return 1;
        }
    }
}
