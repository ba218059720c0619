/*
 * Per-phase boss configuration: intro, outro and idle timelines plus separate attack tables for
 * ranged and close attacks.
 */
using UnityEngine;
using UnityEngine.Timeline;

namespace TALNENIX.Model {
    public class BossPhase : ScriptableObject {
        public Vector2 health;
        public TimelineAsset introAnim;
        public TimelineAsset outroAnim;
        public TimelineAsset idleAnim;
        public BossAttackTable rangeAttackTable;
        public BossAttackTable closeAttackTable;
    }
}
