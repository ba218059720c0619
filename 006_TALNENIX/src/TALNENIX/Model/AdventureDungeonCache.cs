using System.Collections.Generic;
using TALNENIX.Common;

namespace TALNENIX.Model
{
    /// <summary>
    /// The adventure run's state between stages: the hero, the relics and curses it carries and
    /// the resources it holds (initial guid to amount).
    /// </summary>
    public class AdventureDungeonCache
    {
        public AdventureDungeonHeroState HeroState = new AdventureDungeonHeroState();
        public List<AdventureModeRelic> Relics = new List<AdventureModeRelic>();
        public List<AdventureModeCurse> Curses = new List<AdventureModeCurse>();
        public Dictionary<string, int> TechTreeResource = new Dictionary<string, int>();
    }

    public class AdventureDungeonHeroState
    {
        public int Exp;
        public int Level;
        public float Health;
        public float MaxHealth;
        public List<AdventureDungeonHeroSkillData> EquippedSkills = new List<AdventureDungeonHeroSkillData>();
    }

    public class AdventureDungeonHeroSkillData
    {
        public HeroSkillType Type;
        public int Level;
    }
}
