/*
 * Stores an integer amount of a techtree resource as a data object and saves it as a
 * RuntimeTechtreeResources that holds only that integer. Writes through the value property notify
 * both the per-resource OnValueChanged and the global TechtreeResourceEvent. SetValue and
 * SetSerializedData write the field directly and notify no one.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UIElements;
namespace Welnoria.Techtree
{
    public class TechtreeResources : DataObject
    {
        public Action<int> OnValueChanged;
        public int _value;
        public virtual int value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Listeners receive the new amount even when it equals the old one, because the
                // setter does not compare values.
                OnValueChanged?.Invoke(_value);
                TechtreeResourceEvent.Trigger(this);
            }
        }

        public LocalizedString Title;
        public LocalizedString Desc;
        private VisualElement rootElement;

        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeTechtreeResources(_value);
        }

        public override void SetSerializedData(object _data)
        {
            var serializedData = _data as RuntimeTechtreeResources;
            // Loading sets the field directly, so no change notification is sent.
            _value = serializedData.value;
        }

        public virtual void SetValue(int value)
        {
            _value = value;
        }
    }

    public class RuntimeTechtreeResources : SerializableDataObject
    {
        public RuntimeTechtreeResources(int _value)
        {
            value = _value;
        }
        public int value;
    }
}
