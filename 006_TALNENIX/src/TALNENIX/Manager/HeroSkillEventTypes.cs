/*
 * Hero skill events Equip, Remove and OnSkillAdded, valued 0 to 2.
 */
namespace TALNENIX.Manager
{
    public enum HeroSkillEventTypes
    {
        Equip, Remove, OnSkillAdded,
    }
}
