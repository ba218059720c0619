/*
 * Converts runtime game data objects into plain DTOs for saving. Each extension method copies a
 * few fields from one data object. Most set PlayerId from the caller and Id from the object's
 * initialGuid. Building and tree conversions also build nested child lists: building works are
 * found by a scan of the library's runtime objects, and tree nodes are walked in list order.
 * PlayerId, and some other DTO properties, can only be set: the value goes into a private field
 * that nothing shown here reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dradaria;
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria;
using UnityEngine.UIElements;


namespace TALNENIX.Model
{
     public static class DTOExtension
     {
         /// <summary>
         /// Id comes from initialGuid rather than guid; DTOs built this way are keyed the same way
         /// for every runtime copy of an object.
         /// </summary>
         public static AchievementDTO ToDTO(this AchievementData data, string playerId) => new AchievementDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, Value = data.CurrentScore
         };
    
         /// <summary>
         /// The object initializer runs after the ArtifactDTO constructor, so its SlotIndex default
         /// of -1 is always replaced here by data.slotIndex. The rarity enum is stored as its int
         /// value.
         /// </summary>
         public static ArtifactDTO ToDTO(this ArtifactData data, string playerId) => new ArtifactDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, IsNew = data.isNew, Rarity = (int)data.rarity, Level = data.level, SlotIndex = data.slotIndex, CombinedEquipmentGuid = data.combinedEquipmentGuid
         };
    
         public static AutoRecoveryDTO ToDTO(this AutoRecoveryResources data, string playerId) => new AutoRecoveryDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, LastTimeAdded = data.lastTimeAdded, Value = data.value
         };
    
         /// <summary>
         /// Works are linked to the building by the building's runtime guid, while the DTO's own Id
         /// is the initialGuid. Each call scans every BuildingWork in the library, so the cost
         /// grows with the total number of works, not just this building's.
         /// </summary>
         public static BuildingDTO ToDTO(this BuildingData data, string playerId)
         {
             var retVal = new BuildingDTO();
             retVal.PlayerId = playerId;
             retVal.Id = data.initialGuid;
             retVal.IsBatched = data.isBatched;

             // The runtime set holds works for all buildings. For example, with three works of
             // which two carry this building's guid, Works gets those two in library order and the
             // third is skipped.
             var works = data.relatedLibraryObject.GetAllRuntimeDataObjectsByType(typeof(BuildingWork))
                 .Select(x => x as BuildingWork).ToList();
             foreach (BuildingWork v in works)
             {
                 if (v.buildingGUID == data.guid)
                 {
                     // BuildingId stores the runtime guid the work points at, not the building's
                     // initialGuid.
                     retVal.Works.Add(new BuildingWorkDTO()
                     {
                         Id = v.initialGuid, BuildingId = v.buildingGUID, StartTime = v.startTime, EndTime = v.endTime
                     }); 
                 }
             }
             
             return retVal;
         }
    
         /// <summary>
         /// retVal.Id is the tree's initialGuid, which ContractTree.LoadDTO later passes to
         /// GetInitialDataObjectByGuid to find the original tree. Node.unlocked goes through the
         /// TALNENIXTechTreeNode getter. An unresearched node whose visibility clone is disabled is
         /// therefore saved as locked even if its stored flag is true.
         /// </summary>
         public static ContractTreeDTO ToDTO(this ContractTree t, string playerId)
         {
             var retVal = new ContractTreeDTO();
             retVal.PlayerId = playerId;
             retVal.Id = t.initialGuid;
             foreach (var node in t.techtreeNodes)
             {
                 var nodeDTO = new ContractTreeNodeDTO();
                 nodeDTO.PlayerId = playerId;
                 nodeDTO.TreeId = retVal.Id;
                 nodeDTO.Id = node.techID;
                 nodeDTO.Researched = node.researched;
                 nodeDTO.Unlocked = node.unlocked;
                 retVal.Nodes.Add(nodeDTO);
             }
             return retVal;
         }
    
         public static CounterDTO ToDTO(this CounterVariable data, string playerId) => new CounterDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, Value = data.Value
         };
    
         /// <summary>
         /// A stage's cleared flag is saved into the DTO field named Researched, and its Unlocked
         /// property into Unlocked. Nodes keep stageNodes order.
         /// </summary>
         public static DungeonTreeDTO ToDTO(this DungeonTree t, string playerId)
         {
             var retVal = new DungeonTreeDTO();
             retVal.PlayerId = playerId;
             retVal.Id = t.initialGuid;
             foreach (var node in t.stageNodes)
             {
                 var nodeDTO = new DungeonTreeNodeDTO();
                 nodeDTO.PlayerId = playerId;
                 nodeDTO.TreeId = retVal.Id;
                 nodeDTO.Id = node.stageID;
                 nodeDTO.Researched = node.cleared;
                 nodeDTO.Unlocked = node.Unlocked;
                 retVal.Nodes.Add(nodeDTO);
             }
             return retVal;
         }
    
         
         /// <summary>
         /// Both the runtime guid and the initialGuid are saved, and enum fields are saved as ints.
         /// TargetEquipId and IsSGrade only have setters on the DTO.
         /// </summary>
         public static EquipmentDTO ToDTO(this EquipmentData data, string playerId) => new EquipmentDTO()
         {
             PlayerId = playerId, Guid = data.guid, Id = data.initialGuid,
             Level = data.level, IsNew = data.isNew, Rarity = (int)data.rarity, CurrentEquippedId = (int)data.currentEquipped, TargetEquipId = (int)data.targetEquipID, IsSGrade = data.isSGrade
         };
    
         /// <summary>
         /// Unlike the others, this DTO has no player id. ToList puts the stats into a new list, so
         /// later adds or removes on data.LevelUpgradeStats do not change the DTO's list.
         /// </summary>
         public static HeroStatsDTO ToDTO(this HeroStatsData data) => new HeroStatsDTO()
         {
             InitialGuid = data.initialGuid,
             HeroType = data.HeroType,
             Level = data.CurrentLevel,
             Exp = data.CurrentXP,
             LevelUpgradeStats = data.LevelUpgradeStats.ToList()
         };
    
         public static IdleWorkDTO ToDTO(this IdleWorkData data, string playerId) => new IdleWorkDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, StartTime = data.startTime,
         };
    
         public static MaterialResourceDTO ToDTO(this MaterialResources data, string playerId) => new MaterialResourceDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, Value = data.value
         };
    
         public static NPC_DTO ToDTO(this NpcData data, string playerId) => new NPC_DTO()
         {
             PlayerId = playerId, Id = data.initialGuid, IsBatched = data.isBatched
         };
    
         /// <summary>
         /// The player is identified by its runtime guid, not an initialGuid.
         /// </summary>
         public static PlayerDTO ToDTO(this PlayerData data) => new PlayerDTO()
         {
             Id = data.guid
         };
    
         /// <summary>
         /// The two members of data.value are flattened into separate DTO fields.
         /// </summary>
         public static RenewableCounterDTO ToDTO(this RenewableCounterVariable data, string playerId) => new RenewableCounterDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, CreateAt = data.value.createAt, Counter = data.value.counter
         };
    
         public static SkillUnlockDTO ToDTO(this SkillUnlockData data, string playerId) => new SkillUnlockDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, Unlocked = data.Unlocked, CurrentLevel = data.Level
         };
    
         public static TechtreeResourcesDTO ToDTO(this Welnoria.Techtree.TechtreeResources data, string playerId) => new TechtreeResourcesDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, Value = data.value
         };
    
         public static TutorialDTO ToDTO(this TutorialData data, string playerId) => new TutorialDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, IsComplete = data.isComplete, StartTime = data.startTime, CompleteTime = data.completeTime
         };
    
         public static UIOnOffDTO ToDTO(this UIOnOffVariable data, string playerId) => new UIOnOffDTO()
         {
             PlayerId = playerId, Id = data.initialGuid, Value = data.IsEnable
         };
    
         /// <summary>
         /// Same walk as the ContractTree conversion: nodes are kept in techtreeNodes order, and
         /// the unlocked flag is read through the visibility-aware getter.
         /// </summary>
         public static UnlockTreeDTO ToDTO(this UnlockTree t, string playerId)
         {
             var retVal = new UnlockTreeDTO();
             retVal.PlayerId = playerId;
             retVal.Id = t.initialGuid;
             foreach (var node in t.techtreeNodes)
             {
                 var nodeDTO = new UnlockTreeNodeDTO();
                 nodeDTO.PlayerId = playerId;
                 nodeDTO.TreeId = retVal.Id;
                 nodeDTO.Id = node.techID;
                 nodeDTO.Researched = node.researched;
                 nodeDTO.Unlocked = node.unlocked;
                 retVal.Nodes.Add(nodeDTO);
             }
             return retVal;
         }
     }
    
     /// <summary>
     /// Holds a player id, the object's initialGuid and an int value.
     /// </summary>
     public class AchievementDTO
     {
         string playerId;
         /// <summary>
         /// Setter only; the id is kept in the private playerId field.
         /// </summary>
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         public int Value { get; set; }       
    
     }
     
     public class ArtifactDTO
     {
         string playerId;
         /// <summary>
         /// Written only through the Rarity setter below; there is no public getter.
         /// </summary>
         int rarity;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         public bool IsNew { get; set; }
        
         public int Rarity
         {
             set => rarity = value;
         }
    
         public int Level { get; set; }
         public int SlotIndex { get; set; }
         public string CombinedEquipmentGuid { get; set; }
    
         /// <summary>
         /// -1 is only kept when the DTO is built without the ToDTO initializer, which always
         /// assigns SlotIndex.
         /// </summary>
         public ArtifactDTO()
         {
             SlotIndex = -1;
         }
     }
     
     public class AutoRecoveryDTO
     {
         string playerId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         public long LastTimeAdded { get; set; }
         public int Value { get; set; }       
    
     }
     
     public class BuildingDTO
     {
         string playerId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         public bool IsBatched { get; set; }
         /// <summary>
         /// The list is created with the DTO, so ToDTO can Add to it without a null check. The
         /// property has no setter, so callers change it only through Add and Remove.
         /// </summary>
         public List<BuildingWorkDTO> Works => works;
         List<BuildingWorkDTO> works = new List<BuildingWorkDTO>();
     }
    
     public class BuildingWorkDTO  
     {
         public string Id { get; set; }
         public string BuildingId { get; set; }
         public long StartTime { get; set; }
         public long EndTime { get; set; }
     }
     
     public class ContractTreeDTO
     {
         string playerId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         /// <summary>
         /// The list exists from construction; ToDTO fills it in the tree's node order.
         /// </summary>
         public List<ContractTreeNodeDTO> Nodes => nodes;
         List<ContractTreeNodeDTO> nodes = new List<ContractTreeNodeDTO>();
     }
    
     public class ContractTreeNodeDTO
     {
         string playerId;
         string treeId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         
         /// <summary>
         /// Like PlayerId, the tree id can be set but not read through a property.
         /// </summary>
         public string TreeId
         {
             set => treeId = value;
         }
    
         public bool Researched { get; set; }
         public bool Unlocked { get; set; }
     }
     
     public class CounterDTO
     {
         string playerId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         public int Value { get; set; }       
    
     }
     
     public class DungeonTreeDTO
     {
         string playerId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         /// <summary>
         /// The list is created up front and filled by DungeonTree.ToDTO.
         /// </summary>
         public List<DungeonTreeNodeDTO> Nodes => nodes;
         List<DungeonTreeNodeDTO> nodes = new List<DungeonTreeNodeDTO>();
     }
    
     public class DungeonTreeNodeDTO
     {
         string playerId;
         string treeId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         
         public string TreeId
         {
             set => treeId = value;
         }
    
         public bool Researched { get; set; }
         public bool Unlocked { get; set; }
     }
     
     public class EquipmentDTO
     {
         string playerId;
         int targetEquipId;
         bool isSGrade;
         /// <summary>
         /// Only PlayerId, TargetEquipId and IsSGrade are write-only; the other fields can be read
         /// back.
         /// </summary>
         public string PlayerId       
         { set => playerId = value; }
         
         public string Guid { get; set; }
         public string Id { get; set; }
         public int Level { get; set; }
         public int Rarity { get; set; }
         public bool IsNew { get; set; }
         public int CurrentEquippedId { get; set; }
         public int TargetEquipId
         {
             set => targetEquipId = value;
         }
    
         public bool IsSGrade
         {
             set => isSGrade = value;
         }
     }
     
     public class HeroStatsDTO 
     {
         public string InitialGuid { get; set; }
         public TALNENIX.Common.HeroType HeroType { get; set; }
         public int Level { get; set; }
         public int Exp { get; set; }
         /// <summary>
         /// Starts as an empty list, so it is not null even when not assigned; ToDTO replaces it
         /// with a copy.
         /// </summary>
         public List<LevelUpgradeStats> LevelUpgradeStats { get; set; } = new();
     }
     
     public class IdleWorkDTO
     {
         string playerId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         public long StartTime { get; set; }       
    
     }
     
     public class MaterialResourceDTO
     {
         string playerId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         public int Value { get; set; }       
    
     }
     
     public class NPC_DTO
     {
         string playerId;
         public string PlayerId
         {
             set => playerId = value;
         }
    
         public string Id { get; set; }
         /// <summary>
         /// Copied straight from NpcData.isBatched, as BuildingDTO does for buildings.
         /// </summary>
         public bool IsBatched { get; set; }       
    
     }
}
