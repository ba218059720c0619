/*
 * Vector3 blackboard variable that starts at (0, 0, 0) and is saved and restored through a
 * Vector3VariableRuntime holder.
 */
using UnityEngine;

namespace Welnoria.Blackboard
{
    public class Vector3Variable : BlackboardGenericVariable<Vector3>
    {
        public Vector3Variable()
        {
            _value = Vector3.zero;
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new Vector3VariableRuntime(_value);
        }

        /// <summary>
        /// Restoring writes _value directly, so no onValueChanged is raised and no runtime clone is
        /// updated. Other argument types throw InvalidCastException.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            Vector3VariableRuntime runtimeData = (Vector3VariableRuntime)_data;
            _value = runtimeData.value;
        }
    }

    public class Vector3VariableRuntime : SerializableDataObject
    {
        public Vector3 value;

        public Vector3VariableRuntime(Vector3 value)
        {
            this.value = value;
        }
    }
}
