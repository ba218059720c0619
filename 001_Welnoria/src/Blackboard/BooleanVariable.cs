/*
 * Boolean blackboard variable that is saved and restored through a BooleanVariableRuntime holder.
 */
using UnityEngine;


namespace Welnoria.Blackboard
{
    public class BooleanVariable : BlackboardGenericVariable<bool>
    {
        public override SerializableDataObject GetSerializedData()
        {
            return new BooleanVariableRuntime(_value);
        }

        /// <summary>
        /// Writes _value directly, so restoring raises no change event and skips any runtime clone.
        /// An argument of another type throws InvalidCastException.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            BooleanVariableRuntime runtimeData = (BooleanVariableRuntime)_data;
            _value = runtimeData.value;
        }
    }

    public class BooleanVariableRuntime : SerializableDataObject
    {
        public bool value;

        public BooleanVariableRuntime(bool value)
        {
            this.value = value;
        }
    }
}
