/*
 * Per-clip heal amount for the boss heal track, plus a flag marking it as applied.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace TALNENIX
{
    public class BossHealPercentBehavior : PlayableBehaviour
    {
        public float healPercent;

        [HideInInspector] public bool commandExecuted = false;
    }
}
