/*
 * Integer blackboard variable that is saved and restored through an IntegerVariableRuntime holder.
 */
using UnityEngine;

namespace Welnoria.Blackboard
{
    public class IntegerVariable : BlackboardGenericVariable<int>
    {
        public override SerializableDataObject GetSerializedData()
        {
            return new IntegerVariableRuntime(_value);
        }

        /// <summary>
        /// Sets _value directly and bypasses the Value setter, so no change event is raised. A
        /// holder of another type throws InvalidCastException.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            IntegerVariableRuntime runtimeData = (IntegerVariableRuntime)_data;
            _value = runtimeData.value;
        }
    }

    public class IntegerVariableRuntime : SerializableDataObject
    {
        public int value;

        public IntegerVariableRuntime(int value)
        {
            this.value = value;
        }
    }
}
