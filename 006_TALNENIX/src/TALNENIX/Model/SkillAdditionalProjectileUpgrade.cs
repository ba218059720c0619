/*
 * Adds Value, truncated to an int, as an additive modifier under ModifierId to the skill's own
 * additional-projectile stat, creating an integer record starting at 0 if it is absent.
 */
using UnityEngine;

using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.World;

namespace TALNENIX.Model {
    public class SkillAdditionalProjectileUpgrade : BaseSkillUpgrade {
        public float MaxAngleWhenAdditionalProjectile = 100f;
        public string ModifierId;
        public override void ActiveSkillUpgrade(HeroSkillHandler skillHandler, HeroSkill targetSkill) {
            if (targetSkill.SkillStats.Records.TryGetValue(SkillStat.ADDITIONAL_PROJECTILE_DEF_ID, out var record)) {
                record.SetModifier(ModifierId, OperatorType.Add, (int)Value);
            }else {
                var def = new StatRecord(new RuntimeStatDefinition(SkillStat.ADDITIONAL_PROJECTILE_DEF_ID, StatValueType.Integer, false, 0), null);
                def.SetModifier(ModifierId, OperatorType.Add, (int)Value);
                targetSkill.SkillStats.Records.Add(SkillStat.ADDITIONAL_PROJECTILE_DEF_ID, def);
            }

            // Also hands the skill the spread angle to use for the extra projectiles, which is 100
            // unless set on the asset.
            targetSkill.MaxAngleWhenAdditionalProjectile = MaxAngleWhenAdditionalProjectile;
        }
    }
}
