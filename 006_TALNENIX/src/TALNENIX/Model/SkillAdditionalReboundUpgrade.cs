/*
 * Adds Value, truncated to an int (2.7 gives 2), as an additive modifier under ModifierId to the
 * bullet's additional-rebound stat. A bullet without that stat first gets a new integer record
 * starting at 0.
 */
using UnityEngine;

using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.World;

namespace TALNENIX.Model {
    public class SkillAdditionalReboundUpgrade : BaseSkillUpgrade {
        public string ModifierId;
        public override void ActiveBulletUpgrade(RuntimeStatsContainer bulletStats) {
            if (bulletStats.Records.TryGetValue(SkillStat.ADDITIONAL_REBOUND_DEF_ID, out var record)) {
                record.SetModifier(ModifierId, OperatorType.Add, (int)Value);
            }else {
                var def = new StatRecord(new RuntimeStatDefinition(SkillStat.ADDITIONAL_REBOUND_DEF_ID, StatValueType.Integer, false, 0), null);
                def.SetModifier(ModifierId, OperatorType.Add, (int)Value);
                bulletStats.Records.Add(SkillStat.ADDITIONAL_REBOUND_DEF_ID, def);
            }
        }
    }
}
