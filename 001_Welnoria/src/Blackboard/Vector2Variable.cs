/*
 * Vector2 blackboard variable that starts at (0, 0) and is saved and restored through a
 * Vector2VariableRuntime holder.
 */
using UnityEngine;

namespace Welnoria.Blackboard
{
    public class Vector2Variable : BlackboardGenericVariable<Vector2>
    {
        public Vector2Variable()
        {
            _value = Vector2.zero;
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new Vector2VariableRuntime(_value);
        }

        /// <summary>
        /// Restoring writes _value directly, so no onValueChanged is raised and no runtime clone is
        /// updated. Other argument types throw InvalidCastException.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            Vector2VariableRuntime runtimeData = (Vector2VariableRuntime)_data;
            _value = runtimeData.value;
        }
    }

    public class Vector2VariableRuntime : SerializableDataObject
    {
        public Vector2 value;

        public Vector2VariableRuntime(Vector2 value)
        {
            this.value = value;
        }
    }

}
