/*
 * Saves and restores a material resource's value and weight through RuntimeMaterialResource,
 * leaving the pickable prefab out of the saved data.
 */
using TALNENIX.Common;
using Welnoria;
using UnityEngine;

namespace TALNENIX.Model
{
    public class MaterialResources : WeightedResources
    {
        public GameObject pickablePrefab;

        public override SerializableDataObject GetSerializedData()
        {
            return new RuntimeMaterialResource(this);
        }

        public override void SetSerializedData(object _data)
        {
            // The argument must be a RuntimeMaterialResource; any other object or null makes m
            // null, and the next field read throws a NullReferenceException.
            var m = _data as RuntimeMaterialResource;
            _value = m.value;
            weight = m.weight;
        }
    }

    public class RuntimeMaterialResource : SerializableDataObject
    {
        public int value;
        public int weight;

        public RuntimeMaterialResource(MaterialResources _value)
        {
            value = _value._value;
            weight = _value.weight;
        }
    }
}
