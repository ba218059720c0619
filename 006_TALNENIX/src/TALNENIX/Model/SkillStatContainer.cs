/*
 * Two interchangeable containers of skill stat definitions with overrides kept in a parallel list
 * by index: a serializable class and a ScriptableObject asset. Both expose their definitions as
 * IStatDefinition, build a RuntimeStatsContainer from themselves and look up an override by stat
 * id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Model
{

    [System.Serializable]
    public class SkillStatContainer : IStatContainer
    {
        public List<SkillStatDefinition> definitions = new List<SkillStatDefinition>();
        /// <summary>
        /// Builds a new list on every read; changes to that list don't reach definitions.
        /// </summary>
        public List<IStatDefinition> Definitions => definitions.Select(x => (IStatDefinition)x).ToList();
        /// <summary>
        /// Overrides line up with definitions by index; an override list shorter than definitions
        /// leaves the tail without overrides.
        /// </summary>
        public List<StatValueSelector> overrides = new List<StatValueSelector>();
        public List<StatValueSelector> Overrides => overrides;

        public RuntimeStatsContainer CreateRuntimeCopy()
        {
            return new RuntimeStatsContainer(this);
        }
        
        /// <summary>
        /// 通过key获取指定的override值
        /// </summary>
        /// <param name="key">要获取的key</param>
        /// <returns>找到的StatValueSelector，如果未找到则返回null或默认值</returns>
        public StatValueSelector GetOverride(string key)
        {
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
    /// <summary>
    /// Same behaviour as SkillStatContainer, held as a ScriptableObject asset.
    /// </summary>
    public class SkillStatContainerSO : ScriptableObject, IStatContainer
    {
        public List<SkillStatDefinition> definitions = new List<SkillStatDefinition>();
        public List<IStatDefinition> Definitions => definitions.Select(x => (IStatDefinition)x).ToList();
        public List<StatValueSelector> overrides = new List<StatValueSelector>();
        public List<StatValueSelector> Overrides => overrides;

        public RuntimeStatsContainer CreateRuntimeCopy()
        {
            // Each call builds a fresh runtime container, so separate copies don't share records.
            return new RuntimeStatsContainer(this);
        }

        /// <summary>
        /// 通过key获取指定的override值
        /// </summary>
        /// <param name="key">要获取的key</param>
        /// <returns>找到的StatValueSelector，如果未找到则返回null或默认值</returns>
        public StatValueSelector GetOverride(string key)
        {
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
