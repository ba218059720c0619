/*
 * Float-list blackboard variable that is saved and restored through a FloatListRuntime holder.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Welnoria.Blackboard
{
    public class FloatList : BlackboardGenericVariable<List<float>>
    {
        /// <summary>
        /// The holder keeps the same list reference, so later edits to the list also show in the
        /// saved holder.
        /// </summary>
        public override SerializableDataObject GetSerializedData()
        {
            return new FloatListRuntime(_value);
        }

        /// <summary>
        /// Adopts the holder's list directly, without raising onValueChanged.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            FloatListRuntime runtimeData = (FloatListRuntime)_data;
            _value = runtimeData.value;
        }
    }

    public class FloatListRuntime : SerializableDataObject
    {
        public List<float> value;

        public FloatListRuntime(List<float> value)
        {
            this.value = value;
        }
    }
}
