/*
 * Damage meter UI events: a new skill, or a value update.
 */
namespace TALNENIX.Manager
{
    public enum DamageMeterUIEventTypes
    {
        OnNewSkill,
        OnValueUpdate
    }
}
