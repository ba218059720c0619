/*
 * Holds an infinity run's progress counters and the hero's level, health and equipped skills as
 * plain public fields, so the whole tree serializes to JSON and back with no extra attributes.
 */
using System.Collections.Generic;
using TALNENIX.Common;

namespace TALNENIX.Model
{
    /// <summary>
    /// What an infinity run carries across its scene reload (stored as JSON in the LocalStorage).
    /// </summary>
    public class InfinityDungeonCache
    {
        public float PlayTime;
        public int KillCount;
        public int Difficulty;
        public int GoldFishUsedCount;
        public InfinityDungeonHeroState HeroState = new InfinityDungeonHeroState();
    }

    public class InfinityDungeonHeroState
    {
        public int Exp;
        public int Level;
        public float Health;
        public float MaxHealth;
        public List<InfinityDungeonHeroSkillData> EquippedSkills = new List<InfinityDungeonHeroSkillData>();
    }

    public class InfinityDungeonHeroSkillData
    {
        public HeroSkillType Type;
        public int Level;

        /// <summary>
        /// Newtonsoft can build this class through its one constructor, matching type and level to
        /// the fields by name.
        /// </summary>
        public InfinityDungeonHeroSkillData(HeroSkillType type, int level)
        {
            Type = type;
            Level = level;
        }
    }
}
