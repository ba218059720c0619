/*
 * Skill placement: based on owner, target or screen, or following the owner.
 */
namespace TALNENIX.Model
{
    public enum SkillPositionType
    {
        None,
        BasedOnOwner,
        BasedOnTarget,
        BasedOnScreen,
        FollowOwner,
    }
}
