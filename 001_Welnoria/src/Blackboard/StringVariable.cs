/*
 * String blackboard variable that is saved and restored through a StringVariableRuntime holder.
 */
using UnityEngine;


namespace Welnoria.Blackboard
{
    public class StringVariable : BlackboardGenericVariable<string>
    {
        public override SerializableDataObject GetSerializedData()
        {
            return new StringVariableRuntime(_value);
        }

        public override void SetSerializedData(object _data)
        {
            // The as cast yields null for any other argument type, so that failure shows as a
            // NullReferenceException on the next line.
            StringVariableRuntime runtimeData = _data as StringVariableRuntime;
            _value = runtimeData.value;
        }
    }

    public class StringVariableRuntime : SerializableDataObject
    {
        public string value;

        public StringVariableRuntime(string _string)
        {
            value = _string;
        }
    }
}
