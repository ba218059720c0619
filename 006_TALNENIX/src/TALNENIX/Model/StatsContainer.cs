/*
 * Hero stat containers in serializable class and ScriptableObject forms, pairing StatDefinition
 * assets with an index-aligned override list and building RuntimeStatsContainer copies; only the
 * asset form offers lookup of an override by id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Model
{

    [System.Serializable]
    public class StatsContainer : IStatContainer
    {
        public List<StatDefinition> definitions = new List<StatDefinition>();
        /// <summary>
        /// Creates a new IStatDefinition list on each read.
        /// </summary>
        public List<IStatDefinition> Definitions => definitions.Select(x => (IStatDefinition)x).ToList();
        public List<StatValueSelector> overrides = new List<StatValueSelector>();
        public List<StatValueSelector> Overrides => overrides;

        public RuntimeStatsContainer CreateRuntimeCopy()
        {
            return new RuntimeStatsContainer(this);
        }
    }
    public class StatsContainerSO : ScriptableObject, IStatContainer
    {
        public List<StatDefinition> definitions = new List<StatDefinition>();
        public List<IStatDefinition> Definitions => definitions.Select(x => (IStatDefinition)x).ToList();
        public List<StatValueSelector> overrides = new List<StatValueSelector>();
        public List<StatValueSelector> Overrides => overrides;

        public RuntimeStatsContainer CreateRuntimeCopy()
        {
            // Each call returns a separate runtime container with its own records.
            return new RuntimeStatsContainer(this);
        }

        public StatValueSelector GetOverride(string key)
        {
            // Example: with two definitions and no overrides, any key returns null before the
            // search; duplicate ids resolve to the first match.
            if (overrides.Count == 0)
                return null;

            // 查找所有definitions中id为key的索引
            int foundIndex = definitions.FindIndex(x => x.id == key);

            // 如果找到了对应的key且索引在overrides范围内，则返回对应的override值
            if (foundIndex >= 0 && foundIndex < overrides.Count)
                return overrides[foundIndex];

            // 如果没找到对应的key或者索引超出了overrides范围，返回null
            return null;
        }
    }

}
