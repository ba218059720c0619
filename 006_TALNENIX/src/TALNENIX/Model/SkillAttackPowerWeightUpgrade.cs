/*
 * Replaces the base value of the target skill's attack-weight stat with Value; the record must
 * already be in the skill's stats.
 */
using UnityEngine;

using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.World;

namespace TALNENIX.Model {
    public class SkillAttackPowerWeightUpgrade : BaseSkillUpgrade {
        public override void ActiveSkillUpgrade(HeroSkillHandler skillHandler, HeroSkill targetSkill) {
            var record = targetSkill.SkillStats.Records[SkillStat.ATTACK_WEIGHT_DEF_ID];
            record.Definition.SetValue(Value);
        }
    }
}
