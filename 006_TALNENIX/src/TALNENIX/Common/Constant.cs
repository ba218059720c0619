/*
 * Groups fixed game-wide numbers into nested static classes by area: skill candidate and equip
 * limits, goldfish use limits, dungeon timing and music IDs, and battle minimums. They are static
 * readonly rather than const, so they are set when the class is first used and cannot appear where
 * C# needs a compile-time constant, such as switch case labels or attribute arguments.
 */
using UnityEngine;
using R3;

namespace TALNENIX.Common
{
    public static partial class Constant
    {

        public static class Config
        {
            public static readonly int SKILL_FREE_REROLL_COUNT = 1;
            public static readonly int SKILL_DEFAULT_NUM_OF_CANDIDATES = 3;
            public static readonly int SKILL_MAX_EQUIP_COUNT = 10;
            public static readonly int ARTIFACT_DEFAULT_MAX_INDEX = 10;

        }

        public static class GoldFish
        {
            public static readonly int DUNGEON_USE_LIMIT = 3;
            public static readonly int INFINITY_DUNGEON_USE_LIMIT = 10;
        }

        public static class Dungeon
        {
            /// <summary>
            /// This minimum is a small positive number rather than zero.
            /// </summary>
            public static readonly float MIN_DELAY_BETWEEN_SPAWN = 0.0001f;
            public static readonly int BGM_ID = 2;
            public static readonly int GOLD_FISH_BGM_ID = 666;
        }

        public static class Battle
        {
            public static readonly float MIN_INVINCIBILITY_DURATION = 0.1f;
            public static readonly float MIN_DAMAGE = 0f;
            public static readonly float DOT_DURATION_BETWEEN_REPEATS = 0.2f;
        }


    }
}
