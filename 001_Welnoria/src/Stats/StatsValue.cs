/*
 * Holds a numeric stat with a base value, an optional maximum and a list of modifiers, where a
 * template asset forwards reads and changes to its runtime clone. ModifiedValue caches the result
 * of CalculateFinalValue and recomputes it only after the modifier list changes or the base value
 * differs from the one last used. Adding or removing a modifier raises OnValueModified. Saving
 * goes through RuntimeStatsValue, and loading resolves the event and the modifiers back from the
 * library by guid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using Welnoria.Attributes;
using Welnoria.Events;
using System;
using System.Linq;
using UnityEngine.Events;

namespace Welnoria.Stats
{
    public class StatsValue : DataObject
    {
        [SerializeField]
        public float baseValue;

        public bool hasMaxValue;

        [SerializeField]
        public float maxValue = -1f;

        /// <summary>
        /// Starts true so that the first ModifiedValue read computes the value.
        /// </summary>
        protected bool isDirty = true;
        protected float lastBaseValue;

        [SerializeField]
        protected float _value;
        [SerializeField]
        private List<StatsModifier> statModifiers;

        public StatsEvents OnValueModified;

        public float ModifiedValue
        {
            get
            {
                if (isRuntimeInstance == false)
                    return (runtimeClone as StatsValue).ModifiedValue;

                // Comparing against lastBaseValue catches direct writes to the public baseValue
                // field, which do not set isDirty.
                if (isDirty || lastBaseValue != baseValue)
                {
                    lastBaseValue = baseValue;
                    _value = CalculateFinalValue();
                    isDirty = false;
                }

                return _value;
            }
        }

        public float UnmodifiedValue
        {
            get
            {
                return isRuntimeInstance ? baseValue : (runtimeClone as StatsValue).baseValue;
            }
            // On a template, the value goes to the clone and to the template itself, keeping the
            // two in step.
            set
            {
                if (isRuntimeInstance == false)
                    (runtimeClone as StatsValue).baseValue = value;

                baseValue = value;
            }
        }



        public StatsValue()
        {
            statModifiers = new List<StatsModifier>();
        }

        public StatsValue(float _baseValue) : this()
        {
            baseValue = _baseValue;
        }

        UnityEngine.UIElements.FloatField maxValueField;
        UnityEngine.UIElements.Label modifiedValue;

        public virtual void AddModifier(StatsModifier mod)
        {
            if (isRuntimeInstance == false)
            {
                (runtimeClone as StatsValue).AddModifier(mod);
                return;
            }
            else
            {
                // A non-stackable modifier that is already in the list is ignored and no event is
                // raised; a stackable one can be added again and then counts twice.
                if (!mod.stackable && statModifiers.Contains(mod))
                    return;

                isDirty = true;
                statModifiers.Add(mod);
            }

            OnValueModified?.Raise(new StatsEventData(this, null, null));
        }


        /// <summary>
        /// The event is raised even when the modifier was not in the list, but the cache is marked
        /// dirty only on an actual removal.
        /// </summary>
        public virtual void RemoveModifier(StatsModifier mod)
        {
            if (isRuntimeInstance == false)
            {
                (runtimeClone as StatsValue).RemoveModifier(mod);
                return;
            }
            else if (statModifiers.Remove(mod))
            {
                isDirty = true;
            }

            OnValueModified?.Raise(new StatsEventData(this, null, null));
        }

        public void RemoveAllModifiers()
        {
            if (isRuntimeInstance == false)
            {
                (runtimeClone as StatsValue).RemoveAllModifiers();
                return;
            }

            statModifiers.Clear();
        }

        /// <summary>
        /// Sorts in ascending order; equal orders compare as 0.
        /// </summary>
        protected virtual int CompareModifierOrder(StatsModifier a, StatsModifier b)
        {
            return a.order < b.order ? -1 : a.order > b.order ? 1 : 0;
        }

        /// <summary>
        /// The base version ignores modifiers and only rounds to four decimals, so 1.234567 becomes
        /// 1.2346; subclasses override this to apply the modifiers.
        /// </summary>
        protected virtual float CalculateFinalValue()
        {
            return (float)Math.Round(baseValue, 4);
        }

        /// <summary>
        /// Returns this instance's own list, not the clone's.
        /// </summary>
        public List<StatsModifier> GetAllModifiers()
        {
            return statModifiers;
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeStatsValue(this);
        }

        //Receives json data and sets the values of the stat when it is initialized
        public override void SetSerializedData(object _data)
        {
            RuntimeStatsValue _runtimeData = _data as RuntimeStatsValue;

            baseValue = _runtimeData.baseValue;
            _value = _runtimeData.modifiedValue;
            hasMaxValue = _runtimeData.hasMaxValue;
            maxValue = _runtimeData.maxValue;
            OnValueModified = relatedLibraryObject.GetInitialDataObjectByGuid(_runtimeData.onValueModifiedGuid, typeof(StatsEvents)) as StatsEvents;
            statModifiers = new List<StatsModifier>();

            // Modifiers whose guid no longer resolves in the library are dropped rather than
            // stored as null.
            for (int i = 0; i < _runtimeData.StatsModifier.Count; i++)
            {
                StatsModifier _modifier = relatedLibraryObject.GetInitialDataObjectByGuid(_runtimeData.StatsModifier[i]) as StatsModifier;
                if (_modifier != null)
                    statModifiers.Add(_modifier);
            }
        }
    }
}
