using UnityEngine;

namespace TALNENIX.Common
{
    public static partial class Constant
    {
        /// <summary>
        /// Stat ID strings used to look up hero stats; they must match the stat definitions
        /// exactly.
        /// </summary>
        public static class HeroStat
        {
            /// <summary>
            /// Health stat ID.
            /// </summary>
            public static readonly string HEALTH_DEF_ID = "Health";

            /// <summary>
            /// Armour stat ID.
            /// </summary>
            public static readonly string ARMOUR_DEF_ID = "Armour";

            /// <summary>
            /// Damage stat ID.
            /// </summary>
            public static readonly string ATTACK_POWER_DEF_ID = "AttackPower";

            /// <summary>
            /// Movement speed stat ID.
            /// </summary>
            public static readonly string MOVEMENT_SPEED_DEF_ID = "MovementSpeed";

            /// <summary>
            /// Critical rate stat ID.
            /// </summary>
            public static readonly string CRITICAL_RATE_DEF_ID = "CriticalRate";

            /// <summary>
            /// Critical rate multiplier stat ID.
            /// </summary>
            public static readonly string CRITICAL_MULTIPLIER_DEF_ID = "CriticalMultiplier";

            /// <summary>
            /// Ability haste stat ID.
            /// </summary>
            public static readonly string ABILITY_HASTE_DEF_ID = "AbilityHaste";

            /// <summary>
            /// Drop rate bonus stat ID.
            /// </summary>
            public static readonly string DROP_RATE_BONUS_DEF_ID = "DropRateBonus";

            /// <summary>
            /// HP recovery rate bonus stat ID.
            /// </summary>
            public static readonly string HEALTH_RECOVERY_RATE_BONUS_DEF_ID = "HealthRecoveryRateBonus";

            /// <summary>
            /// Magnetic distance stat ID.
            /// </summary>
            public static readonly string MAGNETIC_DISTANCE_DEF_ID = "MagneticDistance";

            /// <summary>
            /// The order here is the order used by code that walks this list, and it differs from
            /// the order of the declarations above.
            /// </summary>
            public static readonly string[] STAT_KEYS = {
            HEALTH_DEF_ID,
            ATTACK_POWER_DEF_ID,
            ARMOUR_DEF_ID,
            ABILITY_HASTE_DEF_ID,
            CRITICAL_MULTIPLIER_DEF_ID,
            CRITICAL_RATE_DEF_ID,
            HEALTH_RECOVERY_RATE_BONUS_DEF_ID,
            MOVEMENT_SPEED_DEF_ID,
            DROP_RATE_BONUS_DEF_ID,
            MAGNETIC_DISTANCE_DEF_ID
        };
        }
    }
}
