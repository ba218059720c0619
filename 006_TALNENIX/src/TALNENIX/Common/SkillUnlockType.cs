/*
 * Skill unlock sources; ETC is pinned at 1000, apart from 0 to 2.
 */
namespace TALNENIX.Common
{
    public enum SkillUnlockType
    {
        None,
        HeroDefaultSkill,
        HeroLegendSkill,

        ETC = 1000,
    }
}
