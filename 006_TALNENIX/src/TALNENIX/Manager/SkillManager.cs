/*
 * Indexes the SkillSet's skill objects by type and level so a skill is found with two dictionary
 * lookups, and answers whether a given type and level is a default skill.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using MoreMountains.Tools;

namespace TALNENIX.Manager
{
    public class SkillManager : MMPersistentSingleton<SkillManager>
    {
        public SkillSet skillSet;
        
        // To find SkillSO by type and level
        // | Skill Type | [ level 0, level 1, level 2, level 3, level 4, level 5, level 6, level 7, level 8, level 9, level 10 ]
        private Dictionary<HeroSkillType, Dictionary<int, SkillBaseSO>> _skillDictionary = new();

        private bool _initialized;
        public bool Initialized => _initialized;

        public void Init()
        {
            // The flag drops during the rebuild and rises again at the end; without a skillSet the
            // table is left as it was, but the manager still reports itself initialized.
            _initialized = false;

            if (skillSet)
            {
                _skillDictionary.Clear();
            
                foreach (var skill in skillSet.skills)
                {
                    if (skill == null || skill.type == HeroSkillType.None) continue;
                    if (_skillDictionary.TryGetValue(skill.type, out var levelDictionary))
                    {
                        // TryAdd keeps the first skill listed for a type and level and ignores
                        // later duplicates; null entries and type None are never indexed.
                        levelDictionary.TryAdd(skill.level, skill);
                    }
                    else
                    {
                        var newLevelDictionary = new Dictionary<int, SkillBaseSO> { { skill.level, skill } };
                        _skillDictionary.Add(skill.type, newLevelDictionary);
                    }
                }
            }

            InitializeSingleton();
            _initialized = true;
        }

        public bool TryFindSkillSoByTypeAndLevel(HeroSkillType type, int level, out SkillBaseSO skillSo)
        { 
            if (_skillDictionary.TryGetValue(type, out var levelDictionary) &&
                levelDictionary.TryGetValue(level, out var so))
            {
                skillSo = so;
                return true;
            }
            
            skillSo = null;
            return false;
        }
        
        /// <summary>
        /// A type and level with no indexed skill counts as not default.
        /// </summary>
        public bool IsDefaultSkillType(HeroSkillType type, int level)
        {
            if(TryFindSkillSoByTypeAndLevel(type, level, out var skill))
            {
                return skill.isDefaultSkill;
            }
            
            return false;
        }
        
        public List<SkillBaseSO> GetAllSkill()
        {
            // ToList hands back a new list, so callers can modify it without changing the set.
            return skillSet.skills.ToList();
        }
    }
}
