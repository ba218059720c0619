/*
 * Serializable reward entry pairing a resource with an amount; the reward type field is left out
 * of serialization.
 */
using TALNENIX.Common;
using Welnoria.Techtree;

namespace TALNENIX.Model
{
    [System.Serializable]
    public sealed class RewardMeta
    {
        public TechtreeResources resource;
        public double amount;
        [System.NonSerialized]  private RewardType _rewardType;
    }
}
