using System;
using System.Collections.Generic;
using TALNENIX.Common;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    /// <summary>
    /// A timed enhancement offered in a dungeon: a stat modifier on the hero (StatUpgrade) or an
    /// item dropped around the hero (SpawnItem).
    /// </summary>
    public class InstanceEnhanceData : ScriptableObject
    {
        /// <summary>
        /// Modifier id on the hero's stats: applying the same enhance again replaces it.
        /// </summary>
        public string Id;
        public InstanceEnhanceType Type;
        public Sprite Icon;
        public LocalizedString Title;
        public LocalizedString Desc;

        [Header("StatUpgrade")]
        public string TargetStatId;
        public OperatorType Operation;
        public float Value;

        [Header("SpawnItem")]
        public GameObject ItemPrefab;
        public Vector2 ItemSpawnRangeMinMax;

        /// <summary>
        /// Announces that this enhance was applied (the buff view counts it).
        /// </summary>
        public void OnApply()
        {
            InstanceEnhanceApplyEvent.Trigger(this);
        }
    }

    public class InstanceEnhanceSetting : ScriptableObject
    {
        /// <summary>
        /// Seconds the enhance button stays available.
        /// </summary>
        public float TimeLimit;
    }

    [Serializable]
    public class InstanceEnhanceLoot : MMLoot<InstanceEnhanceData>
    {
    }

    /// <summary>
    /// The enhances a popup can offer, with their weights.
    /// </summary>
    public class InstanceEnhanceLootTable : ScriptableObject
    {
        public List<InstanceEnhanceLoot> Loots = new List<InstanceEnhanceLoot>();

        /// <summary>
        /// Up to num different enhances, each picked by weight among those not yet picked.
        /// </summary>
        public List<InstanceEnhanceData> GetCandidates(int num)
        {
            var pool = Loots.FindAll(x => x != null && x.Loot != null && x.Weight > 0f);
            var result = new List<InstanceEnhanceData>();
            while (result.Count < num && pool.Count > 0)
            {
                float total = 0f;
                foreach (var loot in pool) total += loot.Weight;
                float roll = UnityEngine.Random.Range(0f, total);
                int index = pool.Count - 1;
                for (int i = 0; i < pool.Count; i++)
                {
                    roll -= pool[i].Weight;
                    if (roll < 0f) { index = i; break; }
                }
                result.Add(pool[index].Loot);
                pool.RemoveAt(index);
            }
            return result;
        }
    }

    public struct InstanceEnhanceApplyEvent
    {
        public delegate void Delegate(InstanceEnhanceData data);

        static event Delegate OnEvent;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void RuntimeInitialization()
        {
            OnEvent = null;
        }

        public static void Register(Delegate callback)
        {
            OnEvent += callback;
        }

        public static void Unregister(Delegate callback)
        {
            OnEvent -= callback;
        }

        public static void Trigger(InstanceEnhanceData data)
        {
            OnEvent?.Invoke(data);
        }
    }
}
