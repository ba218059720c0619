/*
 * A building's menu of works, where each node lists its material costs and rewards. Nodes are
 * matched to a work by initialGuid, and affordability checks read the current amount from each
 * cost material's runtime clone. WorkCost, WorkReward and BuildingWorkMenuNode are the
 * serializable entries of that menu.
 */
using System;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Model;
using Welnoria;
using Welnoria.Attributes;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Model
{
public class BuildingWorkMenu : DataObject {
    public int maxWorkCount;

    public List<BuildingWorkMenuNode> workMenuNodes;

    /// <summary>
    /// False for a zero amount or when no node matches; otherwise each cost needs value at least
    /// costs times amount, e.g. cost 5 and amount 3 fails at value 14.
    /// </summary>
    public bool CheckCanWork(BuildingWork work, int amount)
    {
        if (amount == 0)
        {
            return false;
        }

        var menu = workMenuNodes.Find(e => e.buildingWork.initialGuid == work.initialGuid);
        if (menu == null) return false;
        
        foreach (var cost in menu.workCosts)
        {
            var current = cost.materialResource.runtimeClone as MaterialResources;
            if (current.value < cost.costs * amount) return false;
        }

        return true;
    }

    /// <summary>
    /// Starts from a cap of 100 and lowers it to the floor of value divided by costs for each cost,
    /// e.g. value 23 and cost 5 gives 4; a node without costs returns 100.
    /// </summary>
    public int GetMaxAmountCanCraft(BuildingWork work)
    {
        int MaxAmountCanCraft = 100;
        var menu = workMenuNodes.Find(e => e.buildingWork.initialGuid == work.initialGuid);
        if (menu == null) return 0;
        
        foreach (var cost in menu.workCosts)
        {
            var current = cost.materialResource.runtimeClone as MaterialResources;
            int amount = Mathf.FloorToInt(((float)current.value / cost.costs));
            if (MaxAmountCanCraft > amount) MaxAmountCanCraft = amount;
        }

        return MaxAmountCanCraft;
    }

    /// <summary>
    /// Unlike the two methods above, there is no fallback for a missing node here, so the work must
    /// have a matching node.
    /// </summary>
    public List<WorkReward> GetReward(BuildingWork work)
    {
        var menu = workMenuNodes.Find(e => e.buildingWork.initialGuid == work.initialGuid);
        return menu.workRewards;
    }

    public override SerializableDataObject GetSerializedData()
    {
        return new RuntimeBuildingWorkMenu(this);
    }
}

[Serializable]
public class WorkCost {
    public MaterialResources materialResource;
    public int costs;
}

[Serializable]
public class WorkReward {
    public MaterialResources materialResource;
    public int amount;
}
[Serializable]
public class BuildingWorkMenuNode {
    public BuildingWork buildingWork;
    public BuildingWorkMenuNodeType WorkType;
    public string workTitleKey;
    public string workDescKey;
    public int workTime;
    public UnlockTree requiredUnlockTree;
    public string targetNodeId;
    public List<WorkCost> workCosts = new List<WorkCost>();
    public List<WorkReward> workRewards = new List<WorkReward>();
}  
}
