/*
 * Serializable snapshot of a StatsValue for saving. It copies the base value, the modified value
 * and the max settings, and it stores the change event and each modifier only by guid so they can
 * be looked up again on load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using System;

namespace Welnoria.Stats
{
    public class RuntimeStatsValue : SerializableDataObject
    {
        /// <summary>
        /// Per-modifier record with its own duration and elapsed time; the constructor below
        /// creates this list empty.
        /// </summary>
        [Serializable]
        public class RuntimeTimedModifier
        {
            public float duration;
            public float elapsedTime;
            public float modifierValue;
            public BasicModifierType modifierType;
            public bool modifierStackable;
            public int modifierOrder;
            public string onValueModifiedGuid;
        }

        public float baseValue;
        public float modifiedValue;

        public bool hasMaxValue;
        public float maxValue;

        public List<string> StatsModifier;
        public List<RuntimeTimedModifier> timedModifiers;

        public string onValueModifiedGuid;

        public RuntimeStatsValue(StatsValue _value)
        {
            baseValue = _value.UnmodifiedValue;
            modifiedValue = _value.ModifiedValue;
            hasMaxValue = _value.hasMaxValue;
            maxValue = _value.maxValue;

            if (_value.OnValueModified != null)
                onValueModifiedGuid = _value.OnValueModified.guid;

            StatsModifier = new List<string>();
            timedModifiers = new List<RuntimeTimedModifier>();

            List<StatsModifier> _modifiers = _value.GetAllModifiers();

            // Modifiers are kept by guid in list order, so a stackable modifier that was added
            // twice appears twice.
            for (int i = 0; i < _modifiers.Count; i++)
            {
                StatsModifier.Add(_modifiers[i].guid);
            }
        }
    }
}
