/*
 * Float blackboard variable that is saved and restored through a FloatVariableRuntime holder.
 */
using UnityEngine;

namespace Welnoria.Blackboard
{
    public class FloatVariable : BlackboardGenericVariable<float>
    {
        public override SerializableDataObject GetSerializedData()
        {
            return new FloatVariableRuntime(_value);
        }

        /// <summary>
        /// Sets _value directly and bypasses the Value setter, so no change event is raised. A
        /// holder of another type throws InvalidCastException.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            FloatVariableRuntime runtimeData = (FloatVariableRuntime)_data;
            _value = runtimeData.value;
        }
    }

    public class FloatVariableRuntime : SerializableDataObject
    {
        public float value;

        public FloatVariableRuntime(float value)
        {
            this.value = value;
        }
    }
}
