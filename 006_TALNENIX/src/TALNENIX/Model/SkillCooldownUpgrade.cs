/*
 * Replaces the base value of the target skill's cooldown stat with Value; the record must already
 * be in the skill's stats.
 */
using UnityEngine;

using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.World;

namespace TALNENIX.Model {
    public class SkillCooldownUpgrade : BaseSkillUpgrade {
        public override void ActiveSkillUpgrade(HeroSkillHandler skillHandler, HeroSkill targetSkill) {
            var record = targetSkill.SkillStats.Records[SkillStat.COOLDOWN_DEF_ID];
            record.Definition.SetValue(Value);
        }
    }
}
