/*
 * Keeps a table of weighted map-node configurations grouped by adventure map type, and lets that
 * grouping survive Unity serialization by mirroring it into eight private per-type lists. Before
 * serializing, OnBeforeSerialize flattens mapNodeConfigs into those lists. After deserializing,
 * OnAfterDeserialize clears mapNodeConfigs and refills it from every non-empty list. Both
 * callbacks do nothing while mapNodeConfigs is null, so the dictionary must already exist for the
 * round trip to happen. The two small weighted classes pair either a map type or a possible node
 * with an integer weight that defaults to 10.
 */
using System;
using System.Collections.Generic;
using TALNENIX.Common;
using Newtonsoft.Json;
using Unity.Serialization;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class AdventureModeMapNodeTable: ISerializationCallbackReceiver
    {
        public AdventureModeMapTableType type;
        /// <summary>
        /// Per-category weights, kept apart from mapNodeConfigs and not touched by either
        /// serialization callback.
        /// </summary>
        public List<WeightedAdventureMapNodeTypeConfig> categoryConfigs;
        /// <summary>
        /// Runtime lookup from map type to its weighted node list. Its contents are rebuilt from
        /// the private lists after every deserialization, so a change made only here lasts only if
        /// OnBeforeSerialize copies it out before the next load.
        /// </summary>
        public SerializableDictionary<AdventureModeMapType, List<WeightedAdventureMapNodeConfig>> mapNodeConfigs;
        
        /// <summary>
        /// Serialized backing lists, one per map type handled by the callbacks below. They hold the
        /// same item references as the dictionary lists, not copies of the items.
        /// </summary>
        [SerializeField] private List<WeightedAdventureMapNodeConfig> normalMapNodeConfigs;
        [SerializeField] private List<WeightedAdventureMapNodeConfig> eliteMapNodeConfigs;
        [SerializeField] private List<WeightedAdventureMapNodeConfig> bossMapNodeConfigs;
        [SerializeField] private List<WeightedAdventureMapNodeConfig> restMapNodeConfigs;
        [SerializeField] private List<WeightedAdventureMapNodeConfig> shopMapNodeConfigs;
        [SerializeField] private List<WeightedAdventureMapNodeConfig> relicMapNodeConfigs;
        [SerializeField] private List<WeightedAdventureMapNodeConfig> curseMapNodeConfigs;
        [SerializeField] private List<WeightedAdventureMapNodeConfig> takeResourceMapNodeConfigs;

        /// <summary>
        /// Rebuilds the dictionary from the backing lists. A null or empty list adds no key at all,
        /// so readers cannot assume every map type is present: with an empty shopMapNodeConfigs,
        /// mapNodeConfigs has no Shop entry rather than an empty one.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // With no dictionary instance there is nothing to fill, and this callback never
            // allocates one.
            if (mapNodeConfigs == null)
                return;

            // Clearing first removes keys whose backing list is now empty, which would otherwise
            // stay as stale entries.
            mapNodeConfigs.Clear();
            
            if (normalMapNodeConfigs != null && normalMapNodeConfigs.Count > 0)
            {
                // Each key gets a fresh list, so later edits to the dictionary list do not change
                // the serialized list object.
                mapNodeConfigs[AdventureModeMapType.Normal] = new List<WeightedAdventureMapNodeConfig>();
                foreach (var item in normalMapNodeConfigs)
                {
                    mapNodeConfigs[AdventureModeMapType.Normal].Add(item);
                }
            }

            if (eliteMapNodeConfigs != null && eliteMapNodeConfigs.Count > 0)
            {
                mapNodeConfigs[AdventureModeMapType.Elite] = new List<WeightedAdventureMapNodeConfig>();
                foreach (var item in eliteMapNodeConfigs)
                {
                    mapNodeConfigs[AdventureModeMapType.Elite].Add(item);
                }
            }

            if (bossMapNodeConfigs != null && bossMapNodeConfigs.Count > 0)
            {
                mapNodeConfigs[AdventureModeMapType.Boss] = new List<WeightedAdventureMapNodeConfig>();
                foreach (var item in bossMapNodeConfigs)
                {
                    mapNodeConfigs[AdventureModeMapType.Boss].Add(item);
                }
            }

            if (restMapNodeConfigs != null && restMapNodeConfigs.Count > 0)
            {
                mapNodeConfigs[AdventureModeMapType.Rest] = new List<WeightedAdventureMapNodeConfig>();
                foreach (var item in restMapNodeConfigs)
                {
                    mapNodeConfigs[AdventureModeMapType.Rest].Add(item);
                }
            }

            if (shopMapNodeConfigs != null && shopMapNodeConfigs.Count > 0)
            {
                mapNodeConfigs[AdventureModeMapType.Shop] = new List<WeightedAdventureMapNodeConfig>();
                foreach (var item in shopMapNodeConfigs)
                {
                    mapNodeConfigs[AdventureModeMapType.Shop].Add(item);
                }
            }

            if (relicMapNodeConfigs != null && relicMapNodeConfigs.Count > 0)
            {
                mapNodeConfigs[AdventureModeMapType.Relic] = new List<WeightedAdventureMapNodeConfig>();
                foreach (var item in relicMapNodeConfigs)
                {
                    mapNodeConfigs[AdventureModeMapType.Relic].Add(item);
                }
            }

            if (curseMapNodeConfigs != null && curseMapNodeConfigs.Count > 0)
            {
                mapNodeConfigs[AdventureModeMapType.Curse] = new List<WeightedAdventureMapNodeConfig>();
                foreach (var item in curseMapNodeConfigs)
                {
                    mapNodeConfigs[AdventureModeMapType.Curse].Add(item);
                }
            }
            
            if (takeResourceMapNodeConfigs != null && takeResourceMapNodeConfigs.Count > 0)
            {
                mapNodeConfigs[AdventureModeMapType.TakeResource] = new List<WeightedAdventureMapNodeConfig>();
                foreach (var item in takeResourceMapNodeConfigs)
                {
                    mapNodeConfigs[AdventureModeMapType.TakeResource].Add(item);
                }
            }
        }

        /// <summary>
        /// Flattens the dictionary into the backing lists. All eight lists are replaced with new
        /// empty ones first, so entries from an earlier serialization never carry over, and a map
        /// type with no key ends up as an empty list.
        /// </summary>
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            if(mapNodeConfigs == null)
                return;

            normalMapNodeConfigs = new List<WeightedAdventureMapNodeConfig>();
            eliteMapNodeConfigs = new List<WeightedAdventureMapNodeConfig>();
            bossMapNodeConfigs = new List<WeightedAdventureMapNodeConfig>();
            restMapNodeConfigs = new List<WeightedAdventureMapNodeConfig>();
            shopMapNodeConfigs = new List<WeightedAdventureMapNodeConfig>();
            relicMapNodeConfigs = new List<WeightedAdventureMapNodeConfig>();
            curseMapNodeConfigs = new List<WeightedAdventureMapNodeConfig>();
            takeResourceMapNodeConfigs = new List<WeightedAdventureMapNodeConfig>();
            
            // Each value list is enumerated, so every key is expected to hold a non-null list.
            foreach (var item in mapNodeConfigs)
            {
                var category = item.Key;
                // A key matching none of these eight cases is not copied to any list, so it does
                // not come back after the next deserialization.
                switch (category)
                {
                    case AdventureModeMapType.Normal:
                        foreach (var nodeConfig in item.Value)
                            normalMapNodeConfigs.Add(nodeConfig);
                        break;
                    case AdventureModeMapType.Elite:
                        foreach (var nodeConfig in item.Value)
                            eliteMapNodeConfigs.Add(nodeConfig);
                        break;
                    case AdventureModeMapType.Boss:
                        foreach (var nodeConfig in item.Value)
                            bossMapNodeConfigs.Add(nodeConfig);
                        break;
                    case AdventureModeMapType.Rest:
                        foreach (var nodeConfig in item.Value)
                            restMapNodeConfigs.Add(nodeConfig);
                        break;
                    case AdventureModeMapType.Shop:
                        foreach (var nodeConfig in item.Value)
                            shopMapNodeConfigs.Add(nodeConfig);
                        break;
                    case AdventureModeMapType.Relic:
                        foreach (var nodeConfig in item.Value)
                            relicMapNodeConfigs.Add(nodeConfig);
                        break;
                    case AdventureModeMapType.Curse:
                        foreach (var nodeConfig in item.Value)
                            curseMapNodeConfigs.Add(nodeConfig);
                        break;
                    case AdventureModeMapType.TakeResource:
                        foreach (var nodeConfig in item.Value)
                            takeResourceMapNodeConfigs.Add(nodeConfig);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Weighted entry for a whole map type; both fields are marked for Newtonsoft JSON
    /// serialization.
    /// </summary>
    [Serializable]
    public class WeightedAdventureMapNodeTypeConfig
    {
        [JsonProperty]
        public AdventureModeMapType type;
        [JsonProperty]
        public int weight = 10;
    }

    /// <summary>
    /// Weighted entry for one possible map node, stored in the per-type lists above.
    /// </summary>
    [Serializable]
    public class WeightedAdventureMapNodeConfig
    {
        public AdventureModePossibleMapNode modePossibleMapNode;
        public int weight = 10;
    }
}
