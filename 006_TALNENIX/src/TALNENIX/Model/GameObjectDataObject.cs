/*
 * Data object that wraps a single prefab GameObject reference.
 */
using UnityEngine;
using Welnoria;
using Welnoria.Attributes;


namespace TALNENIX.Model
{
    public class GameObjectDataObject : DataObject
    {
        public GameObject prefab;
    }
}
