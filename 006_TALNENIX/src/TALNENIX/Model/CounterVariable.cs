/*
 * An integer counter with an optional upper bound and a change callback. Writes through Value are
 * clamped and notify OnValueChanged, while SetSerializedData and LoadDTO set the backing field
 * directly and bypass both. CounterVariableRuntime holds just the number for saving.
 */
using System;
using Welnoria;
using MyBox;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    public class CounterVariable : DataObject {
        public Action<int> OnValueChanged;

        [SerializeField]
        private LocalizedString LocalizedTitle;

        public LocalizedString Title => LocalizedTitle;

        [SerializeField] private int value;
        
        [SerializeField]
        private bool hasMaxValue;
        
        [SerializeField]
        private int maxValue;
        
        public int Value
        {
            get => value;
            // Clamps only from above and only when hasMaxValue is set: max 10 and input 15 stores
            // 10, while negatives pass through. OnValueChanged fires on every set with the stored
            // value, even when it did not change.
            set
            {
                if (hasMaxValue && value > maxValue)
                {
                    value = maxValue;
                }
                this.value = value;
                OnValueChanged?.Invoke(value);
            }
        }
        
        public bool HasMaxValue => hasMaxValue;

        public int MaxValue
        {
            get
            {
                // Returns 0 when unbounded, so check HasMaxValue before treating this as a limit.
                if (!hasMaxValue) return 0;
                return maxValue;
            }
        }

        /// <summary>
        /// Only a non-runtime instance clones; the copy's value is set through Value, so clamping
        /// and the callback apply to it.
        /// </summary>
        public override void CloneToRuntimeLibrary(GameObject _ownerGameObject = null)
        {
            // Only clone Runtime Data when Data is Runtime Serialization
            if (relatedLibraryObject != null)
            {
                if (!relatedLibraryObject.IsRuntimeSerialization(GetType().Name)) return;

                if (!isRuntimeInstance)
                {
                    (relatedLibraryObject.CloneDataObjectToRuntime(this, _ownerGameObject) as CounterVariable).Value = value;
                }
            }
        }

        public override SerializableDataObject GetSerializedData() {
            return new CounterVariableRuntime(this);
        }
        
        public override void SetSerializedData(object _data) {
            var data = (CounterVariableRuntime) _data;
            value = data.value;
        }

        public virtual void LoadDTO(CounterDTO dto)
        {
            value = dto.Value;
        }
    }

    public class CounterVariableRuntime : SerializableDataObject {
        public int value;

        public CounterVariableRuntime() {
            value = 0;
        }
        
        public CounterVariableRuntime(CounterVariable _value): this() {
            value = _value.Value;
        }
    }

}
