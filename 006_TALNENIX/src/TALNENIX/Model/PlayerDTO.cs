/*
 * Aggregate save record for one player. It holds an id plus one list per kind of persisted
 * progress: hero stats, recoveries, resources, buildings, NPCs, artifacts, equipment, tutorials,
 * idle work, trees, skills, counters, achievements and UI flags. Each list starts empty, so a new
 * instance can be filled with Add calls without first creating the lists.
 */
using System.Collections.Generic;

namespace TALNENIX.Model
{
    public class PlayerDTO
    {
        public string Id { get; set; }
        public List<HeroStatsDTO> HeroStats { get; set; } = new();
        public List<AutoRecoveryDTO> AutoRecoveries { get; set; } = new();
        public List<TechtreeResourcesDTO> TechtreeResources { get; set; } = new();
        public List<MaterialResourceDTO> MaterialResources { get; set; } = new();
        public List<BuildingDTO> Buildings { get; set; } = new();
        public List<NPC_DTO> NPCs { get; set; } = new();
        public List<ArtifactDTO> Artifacts { get; set; } = new();
        public List<EquipmentDTO> Equipments { get; set; } = new();
        public List<TutorialDTO> Tutorials { get; set; } = new();
        public List<IdleWorkDTO> IdleWorks { get; set; } = new();
        public List<UnlockTreeDTO> UnlockTrees { get; set; } = new();
        public List<ContractTreeDTO> ContractTrees { get; set; } = new();
        public List<DungeonTreeDTO> DungeonTrees { get; set; } = new();
        public List<SkillUnlockDTO> SkillUnlocks { get; set; } = new();
        public List<RenewableCounterDTO> RenewableCounters { get; set; } = new();
        public List<AchievementDTO> Achievements { get; set; } = new();
        public List<UIOnOffDTO> UIOnOffs { get; set; } = new();
        public List<CounterDTO> Counters { get; set; } = new();
    }
}
