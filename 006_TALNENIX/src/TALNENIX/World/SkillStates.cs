/*
 * Skill lifecycle states; Idle is the zero value, so a default-initialized skill state is Idle.
 */
namespace TALNENIX.World
{
    public enum SkillStates
    {
        Idle,
        Start,
        Shoot,
        DelayBeforeShoot,
        Stop,
        Reload,
        NotReady
    }
}
