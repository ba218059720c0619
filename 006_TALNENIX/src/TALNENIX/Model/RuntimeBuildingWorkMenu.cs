/*
 * Save form of a BuildingWorkMenu that keeps maxWorkCount and converts each menu node, in list
 * order, into a SerializedBuildingWorkMenuNode.
 */
using System.Collections.Generic;
using Welnoria;
using Welnoria.Attributes;
using UnityEngine;

namespace TALNENIX.Model
{
    public class RuntimeBuildingWorkMenu : SerializableDataObject
    {
        public int maxWorkCount;
        public List<SerializedBuildingWorkMenuNode> workMenuNodes = new List<SerializedBuildingWorkMenuNode>();
        public RuntimeBuildingWorkMenu(BuildingWorkMenu _value)  {
            maxWorkCount = _value.maxWorkCount;
            foreach(var e in _value.workMenuNodes) {
                workMenuNodes.Add(new SerializedBuildingWorkMenuNode(e));
            }
        }
    }
}
