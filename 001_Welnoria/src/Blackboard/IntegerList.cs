/*
 * Integer-list blackboard variable that is saved and restored through an IntegerListRuntime
 * holder.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Welnoria.Blackboard
{
    public class IntegerList : BlackboardGenericVariable<List<int>>
    {
        /// <summary>
        /// The holder keeps the same list reference, so later edits to the list also show in the
        /// saved holder.
        /// </summary>
        public override SerializableDataObject GetSerializedData()
        {
            return new IntegerListRuntime(_value);
        }

        /// <summary>
        /// Adopts the holder's list directly, without raising onValueChanged.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            IntegerListRuntime runtimeData = (IntegerListRuntime)_data;
            _value = runtimeData.value;
        }
    }

    public class IntegerListRuntime : SerializableDataObject
    {
        public List<int> value;

        public IntegerListRuntime(List<int> value)
        {
            this.value = value;
        }
    }
}
