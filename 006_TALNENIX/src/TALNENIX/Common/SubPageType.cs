/*
 * Sub-page kinds with None pinned at 0; the rest count up from EquipmentStats at 1 to
 * ArtifactEquip at 15, so reordering renumbers them.
 */
namespace TALNENIX.Common
{
    public enum SubPageType
    {
        None = 0,
        EquipmentStats,
        EquipmentInventory,
        ArtifactInventory,
        Alchemy,
        CharacterSelect,
        SkillInventory,
        ContractInventory,
        EquipmentEnhance,
        EquipmentMix,
        EquipmentShred,
        Shop,
        SkillChart,
        Leaderboard,
        InfinityModeEntry,
        ArtifactEquip,
    }
}
