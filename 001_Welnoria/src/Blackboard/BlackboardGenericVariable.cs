/*
 * Typed blackboard value that raises its onValueChanged event only when a write changes the stored
 * value. Reads and writes through a non-runtime instance go to runtimeClone whenever one is set.
 * While a clone exists, the asset's own _value is left untouched and the clone holds the live
 * value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welnoria.Blackboard
{
    public class BlackboardGenericVariable<T> : BlackboardVariable, IEquatable<T>
    {
        [SerializeField]
        protected T _value;

        public T Value
        {
            get
            {
                if (!isRuntimeInstance)
                {
                    if (runtimeClone == null)
                    {
                        return _value;
                    }
                    else
                    {
                        return (runtimeClone as BlackboardGenericVariable<T>).Value;
                    }
                }
                else
                {
                    return _value;
                }
            }
            // When the write is forwarded, the clone raises its own event and passes itself, so
            // listeners receive the clone rather than this asset.
            set
            {
                if (!isRuntimeInstance)
                {
                    if (runtimeClone == null)
                    {
                        //Checks for equality check
                        //This is to prevent unnessesary variablechange triggers
                        if (Equals(value)) return;

                        _value = value;

                        onValueChanged?.Raise(this);
                        return;
                    }
                    else
                    {
                        (runtimeClone as BlackboardGenericVariable<T>).Value = value;
                        return;
                    }
                }
                else
                {
                    //Checks for equality check
                    //This is to prevent unnessesary variablechange triggers
                    if (Equals(value)) return;

                    _value = value;

                    onValueChanged?.Raise(this);
                }
            }
        }

        /// <summary>
        /// Uses the default comparer, so for list types equality is by reference. Assigning the
        /// same list again after editing its items raises nothing, while a new list with equal
        /// items does.
        /// </summary>
        public virtual bool Equals(T other)
        {
            return EqualityComparer<T>.Default.Equals(_value, other);
        }
    }
}
