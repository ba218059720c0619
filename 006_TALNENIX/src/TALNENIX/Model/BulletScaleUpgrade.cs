/*
 * Overwrites the base value of the bullet's scale stat with Value; the record must already exist
 * in bulletStats.
 */
using UnityEngine;

using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.World;

namespace TALNENIX.Model {
    public class BulletScaleUpgrade : BaseSkillUpgrade {
        public override void ActiveBulletUpgrade(RuntimeStatsContainer bulletStats) {
            var record = bulletStats.Records[SkillStat.BULLET_SCALE_DEF_ID];
            record.Definition.SetValue(Value);
        }
    }
}
