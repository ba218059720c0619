/*
 * Reward kinds: None at 0 or Resource at 1.
 */
namespace TALNENIX.Common
{
    public enum RewardType
    {
        None,
        Resource,
    }
}
