/*
 * Holds the hero's magnet pickup range and tells whether a magnetic item or an unopened loot chest
 * lies within it, by 2D distance from the hero. Initialize takes the base range from the hero's
 * magnet distance stat, or defaultRange when that stat is absent, and follows later stat changes.
 * Other code scales the current range with SetRange, MultiplyRange and AddRange and restores the
 * base with ResetRange.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Events;
using TALNENIX.Scenes;
using MoreMountains.Tools;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    public class HeroMagneticEnabler : MonoBehaviour
    {
        public List<int> targetIDs = new();
        public float defaultRange;
        /// <summary>
        /// Base range that ResetRange restores; it is overwritten by Initialize and by stat
        /// changes.
        /// </summary>
        public float initialRange;
        [SerializeField] private float _magneticRange;
        public float MagneticRange => _magneticRange;
        
        bool _isVillage;
        HeroActor _heroActor;

        void Update()
        {
            var _ = _isVillage;
        }

        public void Initialize(HeroActor heroActor)
        {
            _heroActor = heroActor;
            // Needs a SceneNavigator instance to exist.
            _isVillage = MMPersistentSingleton<SceneNavigator>.Instance.IsVillage;
            UpdateMagneticRange();

            if (_heroActor.runtimeStats.Records.TryGetValue(Constant.HeroStat.MAGNETIC_DISTANCE_DEF_ID, out var record))
            {
                record.OnValueChanged
                    .Subscribe(x =>
                    {
                        // Reads the stat as float or int according to its stored type; each change
                        // replaces both the base and the current range, which drops any multiplier
                        // that was applied.
                        var value = x.GetValue().isFloat ? x.GetFloat() : x.GetInt();
                        initialRange = value;
                        _magneticRange = initialRange;
                    })
                    .AddTo(this);
            }
        }

        public void SetRange(float range)
        {
            _magneticRange = range;
        }
        public void MultiplyRange(float multiplier)
        {
            _magneticRange *= multiplier;
        }
        public void AddRange(float range)
        {
            _magneticRange += range;
        }
        public void ResetRange()
        {
            _magneticRange = initialRange;
        }

        private void UpdateMagneticRange()
        {
            if (_heroActor?.runtimeStats?.Records != null &&
                _heroActor.runtimeStats.Records.TryGetValue(Constant.HeroStat.MAGNETIC_DISTANCE_DEF_ID, out var record))
            {
                var value = record.GetValue();
                initialRange = value;
                _magneticRange = initialRange;
            }
            else
            {
                initialRange = defaultRange;
                _magneticRange = initialRange;
            }
        }

        public bool IsValidMagnetic(Magnetic magnetic)
        {
            // Items already following, or with a type ID not in targetIDs, are rejected; with a
            // range of 2, an item 1.5 away is accepted and one 2.5 away is not.
            if (magnetic == null || magnetic.isFollowing || _heroActor == null) return false;
            if (!targetIDs.Contains(magnetic.magneticTypeID)) return false;
            return Vector2.Distance(magnetic.transform.position, _heroActor.transform.position) <= _magneticRange;
        }

        public bool IsValidLootChest(LootChest lootChest)
        {
            if (lootChest == null || _heroActor == null || lootChest.IsOpened) return false;
            return Vector2.Distance(lootChest.transform.position, _heroActor.transform.position) <= _magneticRange;
        }
    }
}
