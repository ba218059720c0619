/*
 * Targeting kinds; NearestTarget is 2 and RandomTarget 3, leaving 1 unnamed.
 */
namespace TALNENIX.Model
{
    public enum SkillTargetType
    {
        None,
        NearestTarget = 2,
        RandomTarget,
    }
}
