// Stand-in for MoreMountains.Tools MMLoot<T> and MMLootTable<TLoot, T>: weights turned into
// cumulative ranges, and a weighted random pick over them.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
    [System.Serializable]
    public partial class MMLoot<T>
    {
        public T Loot;
        public float Weight = 1f;
        public float ChancePercentage;
        public float RangeFrom;
        public float RangeTo;
    }

    [System.Serializable]
    public partial class MMLootTable<TLoot, T> where TLoot : MMLoot<T>
    {
        public List<TLoot> ObjectsToLoot;
        public float WeightsTotal;
        protected float _maximumWeightSoFar;
        protected bool _weightsComputed;

        public virtual void ComputeWeights()
        {
            if (ObjectsToLoot == null || ObjectsToLoot.Count == 0) return;
            _maximumWeightSoFar = 0f;
            foreach (var loot in ObjectsToLoot)
            {
                if (loot.Weight >= 0f)
                {
                    loot.RangeFrom = _maximumWeightSoFar;
                    _maximumWeightSoFar += loot.Weight;
                    loot.RangeTo = _maximumWeightSoFar;
                }
                else loot.Weight = 0f;
            }
            WeightsTotal = _maximumWeightSoFar;
            foreach (var loot in ObjectsToLoot)
                loot.ChancePercentage = WeightsTotal > 0f ? loot.Weight / WeightsTotal * 100f : 0f;
            _weightsComputed = true;
        }

        /// <summary>Rolls in [0, WeightsTotal) and returns the entry whose range holds the roll, or null.</summary>
        public virtual TLoot GetLoot()
        {
            if (ObjectsToLoot == null || ObjectsToLoot.Count == 0) return null;
            if (!_weightsComputed) ComputeWeights();
            float roll = Random.Range(0f, WeightsTotal);
            foreach (var loot in ObjectsToLoot)
                if (roll >= loot.RangeFrom && roll < loot.RangeTo) return loot;
            return null;
        }
    }
}
