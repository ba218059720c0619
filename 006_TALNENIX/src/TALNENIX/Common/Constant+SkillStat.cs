namespace TALNENIX.Common
{
    public static partial class Constant
    {
        /// <summary>
        /// Stat ID strings for skills; several values differ from their names, such as SkillScale
        /// and SkillAttackPower.
        /// </summary>
        public static class SkillStat
        {
            public static readonly string ATTACK_WEIGHT_DEF_ID = "AttackWeight";
            /// <summary>
            /// The damage
            /// </summary>
            public static readonly string VALUE_DEF_ID = "Value";

            /// <summary>
            /// critical rate
            /// </summary>
            public static readonly string CRITICAL_RATE_DEF_ID = "CriticalRate";

            /// <summary>
            /// critical rate multiplier
            /// </summary>
            public static readonly string CRITICAL_MULTIPLIER_DEF_ID = "CriticalRateMultiplier";

            /// <summary>
            /// Cooldown and CoolTime are separate IDs with different strings.
            /// </summary>
            public static readonly string COOLDOWN_DEF_ID = "Cooldown";

            public static readonly string RANGE_DEF_ID = "Range";

            public static readonly string BULLET_SCALE_DEF_ID = "SkillScale";

            public static readonly string BULLET_CLUSTER_SCALE_DEF_ID = "BulletClusterScale";

            /// <summary>
            /// The same string as the hero drop rate bonus ID.
            /// </summary>
            public static readonly string DROP_RATE_BONUS = "DropRateBonus";

            /// <summary>
            /// Skill additional projectile ID.
            /// </summary>
            public static readonly string ADDITIONAL_PROJECTILE_DEF_ID = "AdditionalProjectile";

            /// <summary>
            /// Skill additional pierce ID.
            /// </summary>
            public static readonly string ADDITIONAL_PIERCE_DEF_ID = "AdditionalPierce";

            /// <summary>
            /// Skill additional Ricochet ID.
            /// </summary>
            public static readonly string ADDITIONAL_RICOCHET_DEF_ID = "AdditionalRicochet";

            /// <summary>
            /// Skill additional rebound ID.
            /// </summary>
            public static readonly string ADDITIONAL_REBOUND_DEF_ID = "AdditionalRebound";
            public static readonly string SKILL_DAMAGE_DEF_ID = "SkillAttackPower";

            /// <summary>
            /// skill critical rate
            /// </summary>
            public static readonly string SKILL_CRITICAL_RATE_DEF_ID = "SkillCriticalRate";

            /// <summary>
            /// skill critical rate multiplier
            /// </summary>
            public static readonly string SKILL_CRITICAL_MULTIPLIER_DEF_ID = "SkillCriticalRateMultiplier";

            public static readonly string COOL_TIME_DEF_ID = "CoolTime";


        }
    }
}
