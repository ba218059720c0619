/*
 * Village menu tabs backed by int with fixed values 0 to 6; None is 0, the default.
 */
namespace TALNENIX.UI
{
    public enum VillageMenuTabType : int
    {
        None = 0,
        Character = 1,
        Equipment = 2,
        Artifact = 3,
        Skill = 4,
        Building = 5,
        Setting = 6,
    }
}
