/*
 * Base asset for skill upgrades: an upgrade unlocks once the upgrade count reaches
 * RequiredUpgradeCount, and it can be limited to one bullet index. Subclasses override either the
 * skill hook or the bullet-stat hook.
 */
using UnityEngine;

using TALNENIX.World;
using TALNENIX.Common;

namespace TALNENIX.Model {
    public abstract class BaseSkillUpgrade : ScriptableObject {
        public int RequiredUpgradeCount;
        public float Value;
        /// <summary>
        /// A negative value matches every bullet; 2 matches only bullet index 2.
        /// </summary>
        public int TargetBulletIdx = -1;
        public bool IsValid(int currentUpgradeCount) {
            return RequiredUpgradeCount <= currentUpgradeCount;
        }

        public int Order => RequiredUpgradeCount;

        public bool IsUpgradable(int bulletIdx) {
            if (TargetBulletIdx < 0) {
                return true;
            } else if (TargetBulletIdx >= 0 && TargetBulletIdx == bulletIdx) {
                return true;
            }
            return false;
        }

        public virtual void ActiveSkillUpgrade(HeroSkillHandler skillHandler, HeroSkill targetSkill) {}

        public virtual void ActiveBulletUpgrade(RuntimeStatsContainer bulletStats) {}

    }
}
