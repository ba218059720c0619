/*
 * Tells the target skill to use ClusterDataToApply as its runtime bullet cluster when the upgrade
 * is applied.
 */
using UnityEngine;

using TALNENIX.World;

namespace TALNENIX.Model {
    public class SkillClusterUpgrade : BaseSkillUpgrade {
        public BulletClusterData ClusterDataToApply;
        public override void ActiveSkillUpgrade(HeroSkillHandler skillHandler, HeroSkill targetSkill) {
            targetSkill.SetRuntimeBulletCluster(ClusterDataToApply);
        }
    }
}
