using System;
using System.Collections.Generic;
using TALNENIX.World;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Records the damage each skill deals (DamageMeterEvent) and folds it into per-skill totals
    /// every frame for the damage meter.
    /// </summary>
    public class DamageLogManager : MMSingleton<DamageLogManager>
    {
        public DamageStringFormat.Options formatOptions = new DamageStringFormat.Options();

        private readonly DamageLogContainer _container = new DamageLogContainer();
        private List<DamageLogWrapper> _currentValues = new List<DamageLogWrapper>();
        // Set by a recorded hit: only new hits change the totals and so the order.
        private bool _hitsRecorded;

        /// <summary>
        /// Per-skill totals, most damage first, as of the last frame.
        /// </summary>
        public List<DamageLogWrapper> CurrentValues => _currentValues;

        private void OnEnable()
        {
            DamageMeterEvent.Register(OnDamage);
        }

        private void OnDisable()
        {
            DamageMeterEvent.Unregister(OnDamage);
        }

        private void Update()
        {
            _container.Compute(Time.deltaTime);
            if (!_hitsRecorded)
                return;
            _currentValues = _container.GetValues();
            _hitsRecorded = false;
        }

        public void ResetLogging()
        {
            _container.Reset();
            _currentValues = new List<DamageLogWrapper>();
        }

        private void OnDamage(HeroSkill skill, double damageAmount, string subCategory)
        {
            if (skill == null || skill.skillSo == null)
                return;

            bool isNewSkill = _container.Register(skill, damageAmount, subCategory);
            _hitsRecorded = true;
            DamageMeterUIEvent.Trigger(isNewSkill ? DamageMeterUIEventTypes.OnNewSkill : DamageMeterUIEventTypes.OnValueUpdate, skill);
        }
    }

    /// <summary>
    /// Text of one damage-meter row.
    /// </summary>
    public static class DamageStringFormat
    {
        [Serializable]
        public class Options
        {
            public string numberFormat = "N0";
            public bool showPercentage = true;
            public bool showDamagePerSecond = true;
        }

        /// <summary>
        /// E.g. "12,345 (25%) 1,234/s" for a total of 12345, a share of 0.25 and 1234 per second.
        /// </summary>
        public static string SkillDamageText(DamageLogComputedValues values, float percentage, Options options)
        {
            options ??= new Options();
            string text = values.TotalDamage.ToString(options.numberFormat);
            if (options.showPercentage)
                text += $" ({percentage * 100f:F0}%)";
            if (options.showDamagePerSecond)
                text += $" {values.DamagePerSecond.ToString(options.numberFormat)}/s";
            return text;
        }
    }
}
