/*
 * Adds Value, truncated to an int (1.9 gives 1), as an additive modifier under ModifierId to the
 * bullet's additional-pierce stat. When the bullet has no such stat yet, an integer record
 * starting at 0 is created first.
 */
using UnityEngine;

using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.World;

namespace TALNENIX.Model {
    public class SkillAdditionalPierceUpgrade : BaseSkillUpgrade {
        public string ModifierId;
        public override void ActiveBulletUpgrade(RuntimeStatsContainer bulletStats) {
            if (bulletStats.Records.TryGetValue(SkillStat.ADDITIONAL_PIERCE_DEF_ID, out var record)) {
                record.SetModifier(ModifierId, OperatorType.Add, (int)Value);
            }else {
                var def = new StatRecord(new RuntimeStatDefinition(SkillStat.ADDITIONAL_PIERCE_DEF_ID, StatValueType.Integer, false, 0), null);
                def.SetModifier(ModifierId, OperatorType.Add, (int)Value);
                bulletStats.Records.Add(SkillStat.ADDITIONAL_PIERCE_DEF_ID, def);
            }
        }
    }
}
