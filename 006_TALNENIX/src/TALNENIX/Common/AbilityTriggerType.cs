/*
 * Ability trigger conditions: None, or KillCountReached at 1.
 */
namespace TALNENIX.Common
{
    public enum AbilityTriggerType
    {
        None,
        KillCountReached,
    }
}
