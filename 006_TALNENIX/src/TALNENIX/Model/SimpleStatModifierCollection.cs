/*
 * Keeps a set of named numeric modifiers that share one operator, and folds their sum into a base
 * value. Set and Remove keep an id dictionary and an insertion-ordered list in step, and announce
 * each change through OnModifierAdded or OnModifierRemoved. An owner such as StatRecord subscribes
 * to these to recompute its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using R3;
using UnityEngine;

namespace TALNENIX.Model
{
    public class SimpleStatModifier
    {
        public readonly string id;
        public float value;

        public SimpleStatModifier(string id, float value)
        {
            this.id = id;
            this.value = value;
        }
    }

    public class SimpleStatModifierCollection
    {
        private readonly OperatorType _type;
        private readonly Dictionary<string, SimpleStatModifier> _dicValues = new Dictionary<string, SimpleStatModifier>();
        /// <summary>
        /// When true, Set rounds each incoming value to the nearest whole number before storing it.
        /// </summary>
        public bool forceRound;
        
        public Subject<SimpleStatModifier> OnModifierRemoved { get; } = new();
        public Subject<SimpleStatModifier> OnModifierAdded { get; } = new();
        public List<SimpleStatModifier> ListValues { get; } = new();
        
        public SimpleStatModifierCollection(OperatorType type)
        {
            _type = type;
        }

        public SimpleStatModifier Get(string id)
        {
            return (string.IsNullOrEmpty(id) || !_dicValues.TryGetValue(id, out var value)) ? null : value;
        }

        /// <summary>
        /// Creates a modifier for a new id or overwrites the value of an existing one. In both
        /// cases OnModifierAdded fires, so an update also notifies listeners. Null or empty ids are
        /// ignored.
        /// </summary>
        public void Set(string id, float value)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }
        
            if (forceRound)
            {
                value = Mathf.Round(value);
            }

            if (!_dicValues.TryGetValue(id, out var modifier))
            {
                modifier = new SimpleStatModifier(id, value);
                _dicValues[id] = modifier;
                ListValues.Add(modifier);
            }
            else
            {
                modifier.value = value;
            }

            OnModifierAdded.OnNext(modifier);
        }

        public bool Remove(string id)
        {
            var modifier = Get(id);
            
            if (modifier == null)
            {
                return false;
            }
            
            _dicValues.Remove(id);
            ListValues.Remove(modifier);
            
            OnModifierRemoved.OnNext(modifier);
            
            return true;
        }

        /// <summary>
        /// Returns the original unchanged when there are no modifiers; otherwise applies the
        /// operator once to the sum of all values. Example for Multiply with values 0.2 and 0.1:
        /// 100 becomes 100 * 1.3 = 130.
        /// </summary>
        public float ModifyValue(float original)
        {
            float result = original;
            
            if (ListValues.Count > 0)
            {
                float allModifierValue = ListValues.Sum(x => x.value);
                result = CalculateModifiedValue(original, _type, allModifierValue);
            }
            
            return result;
        }

        /// <summary>
        /// A zero total for Divide becomes 1, which avoids division by zero.
        /// </summary>
        public float CalculateModifiedValue(float original, OperatorType operation, float allModifierValue)
        {
            if (operation == OperatorType.Divide)
            {
                if (allModifierValue == 0)
                {
                    allModifierValue = 1;
                }
            }

            // Add with 5 and 3 turns 10 into 18. MultiplyAdd with a total of 0.3 gives the same
            // 130 from 100 as Multiply. Divide with a total of 4 turns 100 into 25. Any other
            // operator throws.
            return operation switch
            {
                OperatorType.Add => original + allModifierValue,
                OperatorType.Multiply => original * (1 + allModifierValue),
                OperatorType.MultiplyAdd => original + original * allModifierValue,
                OperatorType.Subtract => original - allModifierValue,
                OperatorType.Divide => original / allModifierValue,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }
}
