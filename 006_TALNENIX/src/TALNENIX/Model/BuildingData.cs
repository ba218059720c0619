/*
 * Building data whose contract checks read the contract trees' runtime clones, so results follow
 * runtime progress rather than the design data. CloneToRuntimeLibrary copies the design instance's
 * references onto its runtime copy, GetSerializedData flattens it into RuntimeBuildingData, and
 * LoadDTO restores batch state and queued works from a BuildingDTO.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Model;
using Welnoria;
using Welnoria.Attributes;
using MoreMountains.Tools;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Localization;

namespace TALNENIX.Model {
public class BuildingData : DataObject {

  [WelnoriaSerialize]
  public bool isBatched;
  
  /// <summary>
  /// On a non-runtime instance this is just isBatched; a runtime instance also needs IsContracted,
  /// so batched but uncontracted gives false.
  /// </summary>
  public bool ShouldBatch { get {
    var batch = isBatched;
    if(isRuntimeInstance) {
      batch = batch && IsContracted;
    }

    return batch;
  } }
  
  public LocalizedString buildingTitle;
  public LocalizedString buildingDesc;
  public LocalizedString buildingAbility;
  public bool needContract;
  public ContractTree contractTree;
  public string contractNodeID = "-1";
  public bool isUnlockStateContract;
  public ContractTree unlockStateContractTree;

  public string unlockStateContractNodeID = "-1";
  
  /// <summary>
  /// Without an unlock-state contract it is true; with one it needs a tree, and the node must be
  /// both researched and unlocked in the tree's runtime clone.
  /// </summary>
  public bool IsUnlocked { get {
    if(!isUnlockStateContract) return true;
    if(unlockStateContractTree == null) return false;
    
    ContractTree runtimeTree = unlockStateContractTree.runtimeClone as ContractTree;
    return runtimeTree.IsResearched(unlockStateContractNodeID) && runtimeTree.IsUnlocked(unlockStateContractNodeID);
  } }
  
  /// <summary>
  /// Like IsUnlocked, but the node only has to be researched.
  /// </summary>
  public bool IsContracted { get { 
    if(!needContract) return true;
    if(contractTree == null) return false;

    ContractTree runtimeTree = contractTree.runtimeClone as ContractTree;
    return runtimeTree.IsResearched(contractNodeID);
  } }

  public Vector2 position;

  public GameObject prefab;

  /// <summary>
  /// Only a non-runtime instance clones, and only when the library marks this type for runtime
  /// serialization; the copy gets the same references, not duplicates of trees or strings.
  /// </summary>
  public override void CloneToRuntimeLibrary(GameObject _ownerGameObject = null)
  {
    // Only clone Runtime Data when Data is Runtime Serialization
    if (relatedLibraryObject != null)
    {
      if (!relatedLibraryObject.IsRuntimeSerialization(GetType().Name)) return;
      
      if (!isRuntimeInstance)
      {
        BuildingData localDataTyped = relatedLibraryObject.CloneDataObjectToRuntime(this, _ownerGameObject) as BuildingData;
        localDataTyped.icon = icon;
        localDataTyped.buildingTitle = buildingTitle;
        localDataTyped.buildingDesc = buildingDesc;
        localDataTyped.buildingAbility = buildingAbility;
        localDataTyped.contractTree = contractTree;
        localDataTyped.contractNodeID = contractNodeID;
        
        localDataTyped.needContract = needContract;
        localDataTyped.isUnlockStateContract = isUnlockStateContract;
        localDataTyped.unlockStateContractTree = unlockStateContractTree;
        localDataTyped.unlockStateContractNodeID = unlockStateContractNodeID;
        
        localDataTyped.position = position;
        localDataTyped.prefab = prefab;

      }
    }
  }
  
  public override SerializableDataObject GetSerializedData() => new RuntimeBuildingData(this);

  public virtual void LoadDTO(BuildingDTO dto)
  {
    // An unknown building id returns before batch state or any work is restored.
    var buildingData = relatedLibraryObject.GetInitialDataObjectByGuid(dto.Id) as BuildingData;
    if (buildingData == null) return;
    
    // Master data가 더 높은 경우 Batch 데이터는 Master 데이터를 따른다.
    isBatched = buildingData.isBatched;

    // Only a non-batched master lets the DTO decide: master true keeps true even if the DTO says
    // false.
    if (!buildingData.isBatched)
    {
      isBatched = dto.IsBatched;
    }
    
    // At most the first 99 works are restored, e.g. 120 in the DTO gives 99; each found one is
    // cloned to runtime with its building id and times, and ids with no initial object are
    // skipped.
    foreach (var work in dto.Works.GetRange(0, Mathf.Clamp(dto.Works.Count, 0, 99)))
    {
      var foundWork = relatedLibraryObject.GetInitialDataObjectByGuid(work.Id);
      if (foundWork)
      {
        var buildingWork = relatedLibraryObject.CloneDataObjectToRuntime(foundWork) as BuildingWork;
        buildingWork.buildingGUID = work.BuildingId;
        buildingWork.startTime = work.StartTime;
        buildingWork.endTime = work.EndTime;
      }
    }
  }

}
}
