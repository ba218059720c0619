/*
 * Save forms of work menu entries that replace object references with string ids: materials and
 * the unlock tree by guid, the building work by initialGuid. An unassigned building work or unlock
 * tree leaves its field as an empty string rather than null.
 */
using System;
using System.Collections.Generic;
using Welnoria;
using UnityEngine;

namespace TALNENIX.Model { 
[Serializable]
public class SerializedWorkCost {
    public string material;
    public int costs;

    public SerializedWorkCost() {}

    public SerializedWorkCost(WorkCost _value) {
        material = _value.materialResource.guid;
        costs = _value.costs;
    }
}

[Serializable]
public class SerializedWorkReward {
    public string material;
    public int amount;

    public SerializedWorkReward() {}

    public SerializedWorkReward(WorkReward _value) {
        material = _value.materialResource.guid;
        amount = _value.amount;
    }
}

[Serializable]
public class SerializedBuildingWorkMenuNode {
    public int workTime;
    public string buildingWork = string.Empty;
    public string workTitle = string.Empty;
    public string workDescription = string.Empty;
    public string requiredUnlockTree = string.Empty;
    public string targetNodeId = string.Empty;
    public List<SerializedWorkCost> workCosts = new List<SerializedWorkCost>();
    public List<SerializedWorkReward> workRewards = new List<SerializedWorkReward>();

    public SerializedBuildingWorkMenuNode() {}
    /// <summary>
    /// The building work is stored by initialGuid, the same key BuildingWorkMenu uses to find
    /// nodes, while the unlock tree uses guid; costs and rewards are converted in list order, and
    /// each needs a material.
    /// </summary>
    public SerializedBuildingWorkMenuNode(BuildingWorkMenuNode _value) {
        if(_value.buildingWork) {
            buildingWork = _value.buildingWork.initialGuid;
        }
        workTime = _value.workTime;
        if(_value.requiredUnlockTree != null) {
            requiredUnlockTree = _value.requiredUnlockTree.guid;
        }
        targetNodeId = _value.targetNodeId;
        foreach(var costs in _value.workCosts) {
            workCosts.Add(new SerializedWorkCost(costs));
        }
        foreach(var rewards in _value.workRewards) {
            workRewards.Add(new SerializedWorkReward(rewards));
        }
    }
    
}
}
