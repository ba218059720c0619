using Welnoria.Techtree;
using System;
using UnityEngine.Localization;

namespace TALNENIX.Model {
    /// <summary>
    /// Serializable so Unity and Welnoria can edit and store it inline. Amount is the quantity of
    /// materialResource granted.
    /// </summary>
    [Serializable]
    public class IdleWorkReward {
        public TechtreeResources materialResource;
        public int amount;
    }

    [Serializable]
    public class IdleInstantCost {
        public AutoRecoveryResources energy;
        public int amount;
    }
}
