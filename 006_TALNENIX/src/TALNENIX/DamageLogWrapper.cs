/*
 * Per-skill damage summary. It copies display data from the skill's definition when created, then
 * accumulates the skill's logs, overall totals and per-subcategory totals as DamageLogContainer
 * computes them.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.World;
using UnityEngine;

namespace TALNENIX
{
    public class DamageLogWrapper
    {
        public string Id;
        public string SkillNameKey;
        public int SkillLevel;
        public HeroSkillType SkillType;
        public Sprite SkillIcon;
        public List<DamageLog> Logs;
        public DamageLogComputedValues Values;
        public Dictionary<string, DamageLogComputedValues> SubCategoryValues;

        public DamageLogWrapper(HeroSkill skill)
        {
            Id = skill.skillSo.name;
            SkillNameKey = skill.skillSo.titleKey;
            SkillType = skill.skillSo.type;
            // Uses the upgrade count when the skill has been upgraded at least once, otherwise the
            // definition's base level; the value is fixed at creation.
            SkillLevel = skill.UpgradeCount > 0 ? skill.UpgradeCount : skill.skillSo.level;
            SkillIcon = skill.skillSo.icon;
            Logs = new List<DamageLog>();
            Values = new DamageLogComputedValues();
            SubCategoryValues = new Dictionary<string, DamageLogComputedValues>();
        }
    }
}
