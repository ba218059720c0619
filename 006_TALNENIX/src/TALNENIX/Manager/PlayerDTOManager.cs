/*
 * Converts player progress between the runtime data objects held in a DataLibrary and a PlayerDTO
 * snapshot, in both directions. LoadDataLibrary starts from the current player's own DTO, then for
 * each kind of runtime object gathers every instance of that type from the library and appends its
 * DTO to the matching list. CleanUpdateDataLibraryWithPlayerDTO reverses this: it empties the
 * runtime objects, then for each saved DTO finds the initial object with the same guid, clones it
 * into runtime and pours the saved values into the clone. Both methods visit the kinds in the same
 * order and replace any null DTO list with an empty one, so the PlayerDTO passed in is modified in
 * place. Loading finishes by firing the library's OnLoaded event and then calling
 * ReloadInitialDataRuntime.
 */
using TALNENIX.Model;
using Welnoria;
using Welnoria.Techtree;
using MoreMountains.Tools;
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;
using Dradaria;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Built on the MoreMountains persistent singleton base, so callers reach the single shared
    /// instance through PlayerDTOManager.Instance rather than holding their own reference.
    /// </summary>
    public class PlayerDTOManager : MMPersistentSingleton<PlayerDTOManager>
    {
        /// <summary>
        /// Builds a save snapshot from the library's runtime objects. Every section follows the
        /// same three steps: query the runtime objects of one type, make sure the DTO list exists,
        /// then append one DTO per object. Entries already present in the lists returned by
        /// PlayerData.ToDTO are kept, and the new ones are added after them. With an empty library,
        /// every list is still non-null but holds only those pre-existing entries. The result is
        /// the input that CleanUpdateDataLibraryWithPlayerDTO expects.
        /// </summary>
        public PlayerDTO LoadDataLibrary(DataLibrary dataLibrary)
        {
            // The base DTO comes from the PlayerManager singleton, so that manager must already
            // hold player data before this is called.
            var playerDTO = PlayerManager.Instance.PlayerData.ToDTO();
            // This id is passed to every ToDTO call below except the hero stats one, which tags
            // each child DTO with the player it belongs to.
            var playerId = playerDTO.Id;
            // heroStats
            List<HeroStatsData> heroStatsData = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(HeroStatsData)).Select(x => x as HeroStatsData).ToList();
            // Without this guard the Add calls below would throw on a snapshot that came back with
            // no hero list. After it, the list exists even when the library holds no hero objects.
            if (playerDTO.HeroStats == null)
            {
                playerDTO.HeroStats = new List<HeroStatsDTO>();
            }

            // For example, two HeroStatsData runtime objects yield two new HeroStatsDTO entries in
            // library order.
            foreach (var hero in heroStatsData)
            {
                // Hero stats are the only kind whose ToDTO takes no player id. Any player linkage
                // for them therefore comes from inside that call.
                var dataDTO = hero.ToDTO();
                // Appends, never replaces, so calling this method twice on the same PlayerDTO
                // would list each hero twice.
                playerDTO.HeroStats.Add(dataDTO);
            }
            // AutoRecovery
            List<AutoRecoveryResources> AutoRecoveryData = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(AutoRecoveryResources)).Select(x => x as AutoRecoveryResources).ToList();
            // Same null guard as for heroes, so the auto-recovery section can append safely.
            if (playerDTO.AutoRecoveries == null)
            {
                playerDTO.AutoRecoveries = new List<AutoRecoveryDTO>();
            }

            // Each auto-recovery runtime object becomes one AutoRecoveryDTO.
            foreach (var autoRecovery in AutoRecoveryData)
            {
                // The player id is passed so the DTO is tied to this player.
                playerDTO.AutoRecoveries.Add(autoRecovery.ToDTO(playerId));

            }
            // Techtree
            List<TechtreeResources> techtreeData = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(TechtreeResources)).Select(x => x as TechtreeResources).ToList();
            // Tech-tree resources get the same null guard before they are collected.
            if (playerDTO.TechtreeResources == null)
            {
                playerDTO.TechtreeResources = new List<TechtreeResourcesDTO>();
            }

            // Each tech-tree runtime object becomes one DTO. On load only its Value is read back.
            foreach (var techtreeResource in techtreeData)
            {
                // The player id is stamped here exactly as for the other kinds.
                playerDTO.TechtreeResources.Add(techtreeResource.ToDTO(playerId));
            }
            // resources
            List<MaterialResources> resources = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(MaterialResources)).Select(x => x as MaterialResources).ToList();
            // Material resources get the same guard. Like tech-tree resources, they are restored
            // on load through SetValue alone.
            if (playerDTO.MaterialResources == null)
            {
                playerDTO.MaterialResources = new List<MaterialResourceDTO>();
            }

            // One MaterialResourceDTO is appended per runtime resource object.
            foreach (var resource in resources)
            {
                // Uses the same playerId as the other sections.
                playerDTO.MaterialResources.Add(resource.ToDTO(playerId));
            }
            // Buildings
            List<BuildingData> buildings = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(BuildingData)).Select(x => x as BuildingData).ToList();
            // Buildings list guard, mirroring the restore side, which also normalises this list.
            if (playerDTO.Buildings == null)
            {
                playerDTO.Buildings = new List<BuildingDTO>();
            }

            // Each runtime BuildingData becomes one DTO.
            foreach (var building in buildings)
            {
                // Its Id must match an initial building's guid, or the load side will warn and
                // skip it.
                playerDTO.Buildings.Add(building.ToDTO(playerId));
            }
            // NPCs
            List<NpcData> npcs = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(NpcData)).Select(x => x as NpcData).ToList();
            // NPC list guard.
            if (playerDTO.NPCs == null)
            {
                playerDTO.NPCs = new List<NPC_DTO>();
            }

            // One NPC_DTO is produced per runtime NpcData.
            foreach (var npc in npcs)
            {
                // The playerId is stamped on each NPC DTO.
                playerDTO.NPCs.Add(npc.ToDTO(playerId));
            }
            // Artifact
            List<ArtifactData> artifacts = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(ArtifactData)).Select(x => x as ArtifactData).ToList();
            // Artifact list guard.
            if (playerDTO.Artifacts == null)
            {
                playerDTO.Artifacts = new List<ArtifactDTO>();
            }

            // Artifacts are later read back with LoadFromDTO rather than LoadDTO.
            foreach (var artifact in artifacts)
            {
                // Serialises one artifact together with the player id.
                playerDTO.Artifacts.Add(artifact.ToDTO(playerId));
            }
            // Equipment
            List<EquipmentData> equipments = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(EquipmentData)).Select(x => x as EquipmentData).ToList();
            // Equipment list guard.
            if (playerDTO.Equipments == null)
            {
                playerDTO.Equipments = new List<EquipmentDTO>();
            }

            // Equipment, like artifacts, is restored through LoadFromDTO.
            foreach (var equipment in equipments)
            {
                // Serialises one piece of equipment together with the player id.
                playerDTO.Equipments.Add(equipment.ToDTO(playerId));
            }
            // Tutorial
            List<TutorialData> tutorials = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(TutorialData)).Select(x => x as TutorialData).ToList();
            // Tutorial list guard.
            if (playerDTO.Tutorials == null)
            {
                playerDTO.Tutorials = new List<TutorialDTO>();
            }

            // Each runtime TutorialData becomes one TutorialDTO.
            foreach (var tutorial in tutorials)
            {
                // Appends the tutorial's DTO tagged with the player id.
                playerDTO.Tutorials.Add(tutorial.ToDTO(playerId));
            }
            // IdleWorks
            List<IdleWorkData> idleWorks = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(IdleWorkData)).Select(x => x as IdleWorkData).ToList();
            // Idle work list guard.
            if (playerDTO.IdleWorks == null)
            {
                playerDTO.IdleWorks = new List<IdleWorkDTO>();
            }

            // Each runtime IdleWorkData becomes one DTO.
            foreach (var idleWork in idleWorks)
            {
                // Appends the idle work DTO tagged with the player id.
                playerDTO.IdleWorks.Add(idleWork.ToDTO(playerId));
            }
            // UnlockTree
            List<UnlockTree> unlockTrees = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(UnlockTree)).Select(x => x as UnlockTree).ToList();
            // Unlock tree list guard.
            if (playerDTO.UnlockTrees == null)
            {
                playerDTO.UnlockTrees = new List<UnlockTreeDTO>();
            }

            // Each UnlockTree runtime object becomes one DTO.
            foreach (var unlockTree in unlockTrees)
            {
                // Appends the unlock tree DTO tagged with the player id.
                playerDTO.UnlockTrees.Add(unlockTree.ToDTO(playerId));
            }
            // ContractTree
            List<ContractTree> contractTrees = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(ContractTree)).Select(x => x as ContractTree).ToList();
            // Contract tree list guard.
            if (playerDTO.ContractTrees == null)
            {
                playerDTO.ContractTrees = new List<ContractTreeDTO>();
            }

            // Each ContractTree runtime object becomes one DTO.
            foreach (var contractTree in contractTrees)
            {
                // Appends the contract tree DTO tagged with the player id.
                playerDTO.ContractTrees.Add(contractTree.ToDTO(playerId));
            }
            // DungeonTree
            List<DungeonTree> dungeonTrees = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(DungeonTree)).Select(x => x as DungeonTree).ToList();
            // Dungeon tree list guard.
            if (playerDTO.DungeonTrees == null)
            {
                playerDTO.DungeonTrees = new List<DungeonTreeDTO>();
            }

            // Each DungeonTree runtime object becomes one DTO.
            foreach (var dungeonTree in dungeonTrees)
            {
                // Appends the dungeon tree DTO tagged with the player id.
                playerDTO.DungeonTrees.Add(dungeonTree.ToDTO(playerId));
            }
            // SkillUnlock
            List<SkillUnlockData> skillUnlocks = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(SkillUnlockData)).Select(x => x as SkillUnlockData).ToList();
            // Skill unlock list guard.
            if (playerDTO.SkillUnlocks == null)
            {
                playerDTO.SkillUnlocks = new List<SkillUnlockDTO>();
            }

            // Each SkillUnlockData runtime object becomes one DTO.
            foreach (var skillUnlock in skillUnlocks)
            {
                // Appends the skill unlock DTO tagged with the player id.
                playerDTO.SkillUnlocks.Add(skillUnlock.ToDTO(playerId));
            }

            // Renewable counters start the last four sections. They follow the same gather, guard
            // and append pattern without a section heading.
            List<RenewableCounterVariable> renewableCounters = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(RenewableCounterVariable)).Select(x => x as RenewableCounterVariable).ToList();
            // Renewable counter list guard.
            if (playerDTO.RenewableCounters == null)
            {
                playerDTO.RenewableCounters = new List<RenewableCounterDTO>();
            }
            // One RenewableCounterDTO is appended per runtime renewable counter.
            foreach (var renewableCounter in renewableCounters)
            {
                playerDTO.RenewableCounters.Add(renewableCounter.ToDTO(playerId));
            }
            // Achievements are collected by type here. On load, their initial objects are looked
            // up by guid without a type filter.
            List<AchievementData> achievements = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(AchievementData)).Select(x => x as AchievementData).ToList();
            // Achievement list guard.
            if (playerDTO.Achievements == null)
            {
                playerDTO.Achievements = new List<AchievementDTO>();
            }
            // One AchievementDTO is appended per runtime achievement.
            foreach (var achievement in achievements)
            {
                playerDTO.Achievements.Add(achievement.ToDTO(playerId));
            }
            // UI on/off variables are collected in the same way.
            List<UIOnOffVariable> UIOnOffs = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(UIOnOffVariable)).Select(x => x as UIOnOffVariable).ToList();
            // UI on/off list guard.
            if (playerDTO.UIOnOffs == null)
            {
                playerDTO.UIOnOffs = new List<UIOnOffDTO>();
            }
            // One UIOnOffDTO is appended per runtime UI variable.
            foreach (var uioff in UIOnOffs)
            {
                playerDTO.UIOnOffs.Add(uioff.ToDTO(playerId));
            }
            // Plain counters come last, matching their position in the load method.
            List<CounterVariable> counters = dataLibrary.GetAllRuntimeDataObjectsByType(typeof(CounterVariable)).Select(x => x as CounterVariable).ToList();
            // Counter list guard.
            if (playerDTO.Counters == null)
            {
                playerDTO.Counters = new List<CounterDTO>();
            }
            // One CounterDTO is appended per runtime counter.
            foreach (var counter in counters)
            {
                playerDTO.Counters.Add(counter.ToDTO(playerId));
            }
            // Every list on the returned DTO is non-null at this point, even for kinds with no
            // runtime objects.
            return playerDTO;
        }

        /// <summary>
        /// Rebuilds the library's runtime objects from a saved PlayerDTO. Every section does the
        /// same: normalise a null list to empty, then for each DTO find the initial object by guid,
        /// clone it to runtime, set its init data and apply the saved values. A DTO with no
        /// matching initial object is warned about and skipped. A clone whose load throws is
        /// removed again and warned about. For example, three building DTOs, one with an unknown Id
        /// and one whose LoadDTO throws, leave exactly one restored building.
        /// </summary>
        public void CleanUpdateDataLibraryWithPlayerDTO(DataLibrary dataLibrary, PlayerDTO playerDTO)
        {
            // Clearing first means the runtime set ends up holding only what this DTO restores,
            // not leftovers from a previous session. The clear must happen before any cloning, or
            // the new clones would be wiped too.
            dataLibrary.ClearRuntimeDataObjects();

            // Normalises the list in the caller's PlayerDTO so the foreach cannot throw on a
            // snapshot missing this section.
            if (playerDTO.HeroStats == null)
            {
                playerDTO.HeroStats = new List<HeroStatsDTO>();
            }

            // Each hero DTO is restored independently. One bad entry does not stop the rest.
            foreach (var dto in playerDTO.HeroStats)
            {
                // Hero stats are matched through InitialGuid. Every other kind below uses the
                // DTO's own Id as the initial object's guid.
                var initGuid = dto.InitialGuid;
                // Passing the type limits the guid lookup to hero stats objects. The as cast
                // yields null if the match is of another type.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(HeroStatsData)) as HeroStatsData;
                // An unknown guid creates no runtime object. The entry is dropped with a warning
                // naming the hero type.
                if (initData == null)
                {
                    D.Warn($"Unable To Find InitData for DTO {dto.HeroType}");
                    continue;
                }
                // The clone is made before loading so the saved values land on a runtime copy and
                // the initial object stays untouched.
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as HeroStatsData;

                // Loading happens inside try so one malformed DTO cannot abort the whole restore.
                try
                {
                    // Init data is set before the DTO is applied, so the clone already refers to
                    // its initial object when saved values are loaded.
                    data.SetInitData(initData);
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    // Removes the clone from dataLibrary.data by its runtime type, so a failed
                    // load leaves no half-filled object behind.
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    // The message includes the initial object's title and the full stack trace.
                    D.Warn($"Unable To load DTO : {dto.HeroType} title: {initData?.title} with Message {ex.Message} {ex.StackTrace}");
                }
            }

            if (playerDTO.AutoRecoveries == null)
            {
                playerDTO.AutoRecoveries = new List<AutoRecoveryDTO>();
            }
            // Auto-recoveries are restored with the same find, clone and load steps.
            foreach (var dto in playerDTO.AutoRecoveries)
            {
                // The DTO Id doubles as the guid of the initial auto-recovery object.
                var initGuid = dto.Id;
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(AutoRecoveryResources)) as AutoRecoveryResources;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                // Cloned into runtime before its saved state is applied.
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as AutoRecoveryResources;

                try
                {
                    data.SetInitData(initData);
                    // Saved auto-recovery state is applied after SetInitData, as in every section.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    // On failure the clone is taken back out of the runtime data.
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.TechtreeResources == null)
            {
                playerDTO.TechtreeResources = new List<TechtreeResourcesDTO>();
            }
            // Tech-tree resources are restored next.
            foreach (var dto in playerDTO.TechtreeResources)
            {
                var initGuid = dto.Id;
                // Looks up the initial tech-tree object by the DTO Id.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(TechtreeResources)) as TechtreeResources;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                // Clones the tech-tree object into runtime.
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as TechtreeResources;

                try
                {
                    data.SetInitData(initData);
                    // Tech-tree resources restore only their value, through SetValue, rather than
                    // a full DTO load. For example, a saved Value of 5 becomes the clone's value.
                    data.SetValue(dto.Value);
                }
                catch (Exception ex)
                {
                    // A clone whose value could not be set is removed again.
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.MaterialResources == null)
            {
                playerDTO.MaterialResources = new List<MaterialResourceDTO>();
            }
            // Material resources mirror the tech-tree section.
            foreach (var dto in playerDTO.MaterialResources)
            {
                var initGuid = dto.Id;
                // Looks up the initial material resource by the DTO Id.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(MaterialResources)) as MaterialResources;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                // Clones the material resource into runtime.
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as MaterialResources;

                try
                {
                    data.SetInitData(initData);
                    // Like tech-tree resources, only the stored Value is copied onto the clone.
                    data.SetValue(dto.Value);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.Buildings == null)
            {
                playerDTO.Buildings = new List<BuildingDTO>();
            }
            // Buildings use the full LoadDTO path.
            foreach (var dto in playerDTO.Buildings)
            {

                var initGuid = dto.Id;
                // Looks up the initial building by guid, filtered to BuildingData.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(BuildingData)) as BuildingData;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                // Clones the building into runtime.
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as BuildingData;

                try
                {
                    data.SetInitData(initData);
                    // Applies all of the building's saved fields to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.NPCs == null)
            {
                playerDTO.NPCs = new List<NPC_DTO>();
            }
            // NPCs are restored the same way.
            foreach (var dto in playerDTO.NPCs)
            {

                var initGuid = dto.Id;
                // Looks up the initial NPC by guid, filtered to NpcData.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(NpcData)) as NpcData;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as NpcData;

                try
                {
                    data.SetInitData(initData);
                    // Applies the NPC's saved fields to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    // The NPC failure message leaves out the initial object's title, unlike the
                    // other sections.
                    D.Warn("Unable To load NPC DTO : " + dto.Id + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.Artifacts == null)
            {
                playerDTO.Artifacts = new List<ArtifactDTO>();
            }
            // Artifacts follow.
            foreach (var dto in playerDTO.Artifacts)
            {
                var initGuid = dto.Id;
                // Looks up the initial artifact by guid, filtered to ArtifactData.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(ArtifactData)) as ArtifactData;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as ArtifactData;

                try
                {
                    data.SetInitData(initData);
                    // Artifacts and equipment use LoadFromDTO, where the other kinds use LoadDTO.
                    data.LoadFromDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.Equipments == null)
            {
                playerDTO.Equipments = new List<EquipmentDTO>();
            }
            // Equipment follows the same steps as artifacts.
            foreach (var dto in playerDTO.Equipments)
            {
                var initGuid = dto.Id;
                // Looks up the initial equipment by guid, filtered to EquipmentData.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(EquipmentData)) as EquipmentData;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as EquipmentData;

                try
                {
                    data.SetInitData(initData);
                    // Applies the saved equipment through LoadFromDTO.
                    data.LoadFromDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.Tutorials == null)
            {
                playerDTO.Tutorials = new List<TutorialDTO>();
            }
            // Tutorials.
            foreach (var dto in playerDTO.Tutorials)
            {
                var initGuid = dto.Id;
                // Looks up the initial tutorial by guid, filtered to TutorialData.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(TutorialData)) as TutorialData;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as TutorialData;

                try
                {
                    data.SetInitData(initData);
                    // Applies the tutorial's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.IdleWorks == null)
            {
                playerDTO.IdleWorks = new List<IdleWorkDTO>();
            }
            // Idle works.
            foreach (var dto in playerDTO.IdleWorks)
            {
                var initGuid = dto.Id;
                // Looks up the initial idle work by guid, filtered to IdleWorkData.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(IdleWorkData)) as IdleWorkData;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as IdleWorkData;

                try
                {
                    data.SetInitData(initData);
                    // Applies the idle work's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.UnlockTrees == null)
            {
                playerDTO.UnlockTrees = new List<UnlockTreeDTO>();
            }
            // Unlock trees.
            foreach (var dto in playerDTO.UnlockTrees)
            {
                var initGuid = dto.Id;
                // Looks up the initial unlock tree by guid, filtered to UnlockTree.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(UnlockTree)) as UnlockTree;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as UnlockTree;

                try
                {
                    data.SetInitData(initData);
                    // Applies the unlock tree's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.ContractTrees == null)
            {
                playerDTO.ContractTrees = new List<ContractTreeDTO>();
            }
            // Contract trees.
            foreach (var dto in playerDTO.ContractTrees)
            {
                var initGuid = dto.Id;
                // Looks up the initial contract tree by guid, filtered to ContractTree.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(ContractTree)) as ContractTree;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as ContractTree;

                try
                {
                    data.SetInitData(initData);
                    // Applies the contract tree's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.DungeonTrees == null)
            {
                playerDTO.DungeonTrees = new List<DungeonTreeDTO>();
            }
            // Dungeon trees.
            foreach (var dto in playerDTO.DungeonTrees)
            {
                var initGuid = dto.Id;
                // Looks up the initial dungeon tree by guid, filtered to DungeonTree.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(DungeonTree)) as DungeonTree;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as DungeonTree;

                try
                {
                    data.SetInitData(initData);
                    // Applies the dungeon tree's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.SkillUnlocks == null)
            {
                playerDTO.SkillUnlocks = new List<SkillUnlockDTO>();
            }
            // Skill unlocks.
            foreach (var dto in playerDTO.SkillUnlocks)
            {
                var initGuid = dto.Id;
                // Looks up the initial skill unlock by guid, filtered to SkillUnlockData.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(SkillUnlockData)) as SkillUnlockData;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as SkillUnlockData;

                try
                {
                    data.SetInitData(initData);
                    // Applies the skill unlock's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.RenewableCounters == null)
            {
                playerDTO.RenewableCounters = new List<RenewableCounterDTO>();
            }
            // Renewable counters.
            foreach (var dto in playerDTO.RenewableCounters)
            {
                var initGuid = dto.Id;
                // Looks up the initial renewable counter by guid, filtered to
                // RenewableCounterVariable.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(RenewableCounterVariable)) as RenewableCounterVariable;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as RenewableCounterVariable;

                try
                {
                    data.SetInitData(initData);
                    // Applies the renewable counter's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }
            if (playerDTO.Achievements == null)
            {
                playerDTO.Achievements = new List<AchievementDTO>();
            }
            // Achievements.
            foreach (var dto in playerDTO.Achievements)
            {
                var initGuid = dto.Id;
                // This lookup passes no type. Whatever object owns the guid is returned, and the
                // as cast turns a non-achievement match into null, which takes the skip branch
                // below.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid) as AchievementData;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as AchievementData;

                try
                {
                    data.SetInitData(initData);
                    // Applies the achievement's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }

            if (playerDTO.UIOnOffs == null)
            {
                playerDTO.UIOnOffs = new List<UIOnOffDTO>();
            }
            // UI on/off variables.
            foreach (var dto in playerDTO.UIOnOffs)
            {
                var initGuid = dto.Id;
                // Looks up the initial UI variable by guid, filtered to UIOnOffVariable.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(UIOnOffVariable)) as UIOnOffVariable;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as UIOnOffVariable;

                try
                {
                    data.SetInitData(initData);
                    // Applies the UI variable's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }

            if (playerDTO.Counters == null)
            {
                playerDTO.Counters = new List<CounterDTO>();
            }
            // Counters are the last kind restored.
            foreach (var dto in playerDTO.Counters)
            {
                var initGuid = dto.Id;
                // Looks up the initial counter by guid, filtered to CounterVariable.
                var initData = dataLibrary.GetInitialDataObjectByGuid(initGuid, typeof(CounterVariable)) as CounterVariable;
                if (initData == null)
                {
                    D.Warn("Unable To Find InitData for DTO " + dto.Id);
                    continue;
                }
                var data = dataLibrary.CloneDataObjectToRuntime(initData) as CounterVariable;

                try
                {
                    data.SetInitData(initData);
                    // Applies the counter's saved state to the clone.
                    data.LoadDTO(dto);
                }
                catch (Exception ex)
                {
                    dataLibrary.data.RemoveDataObject(data.GetType(), data);
                    D.Warn("Unable To load DTO : " + dto.Id + " title: " + initData?.title + " with Message " + ex.Message + " " + ex.StackTrace);
                }
            }

            // Fires only after every section has been attempted, so listeners see the complete
            // restored runtime set. The event also fires when some or all entries were skipped or
            // failed. The null-conditional call makes a library with no subscribers a no-op.
            dataLibrary.OnLoaded?.Invoke();
            // Runs last, after the OnLoaded listeners, once all runtime clones from the DTO are in
            // place.
            dataLibrary.ReloadInitialDataRuntime();
        }

    }
}
