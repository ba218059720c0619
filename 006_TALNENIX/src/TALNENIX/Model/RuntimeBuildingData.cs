/*
 * Flattened save form of a BuildingData: localized texts become strings in the currently selected
 * locale, and the contract tree becomes its guid, left null when none is assigned.
 */
using UnityEngine;
using Welnoria;
using Welnoria.Attributes;

namespace TALNENIX.Model
{
    public class RuntimeBuildingData : SerializableDataObject
    {
        public bool isBatched;
        public string buildingTitle;
        public string buildingDesc;
        public string buildingAbility;
        public bool needContract;
        public string contractTree;
        public string contractNodeID = "-1";
        
        /// <summary>
        /// Unlock-state contract fields, position and prefab are not captured, and each localized
        /// string must be non-null because it is resolved here.
        /// </summary>
        public RuntimeBuildingData(BuildingData _value)
        {
            isBatched = _value.isBatched;
            buildingTitle = _value.buildingTitle.GetLocalizedString();
            buildingDesc = _value.buildingDesc.GetLocalizedString();
            buildingAbility = _value.buildingAbility.GetLocalizedString();
            needContract = _value.needContract;
            if (_value.contractTree)
            {
                contractTree = _value.contractTree.guid;
            }
            contractNodeID = _value.contractNodeID;
        }
    }
}
