/*
 * Applies a hero's custom skill-stat bonuses to a skill when the module wakes. Each bonus whose
 * target tags share any tag with the skill's tags becomes a modifier on the stat it names, using
 * the bonus's id, operation and value.
 */
using TALNENIX.Model;
using R3;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.World
{
    public class HeroSpecialAbilityModule : SkillModule
    {
        private HeroSO _heroData;

        private Dictionary<HeroCustomSkillStat, bool> _validAbilityTable;

        public override void Awake()
        {
            base.Awake();

            _heroData = (skill.owner as HeroActor).HeroData;

            UpdateValidAbilities();

            foreach (var abilityPair in _validAbilityTable)
            {
                if (abilityPair.Value == true)
                {
                    skill.SkillStats.Records[abilityPair.Key.targetStatId].SetModifier(abilityPair.Key.id, abilityPair.Key.operation, abilityPair.Key.value);
                }
            }
        }

        /// <summary>
        /// The break after the first matching tag keeps a stat from being added twice when several
        /// of its tags match.
        /// </summary>
        private void UpdateValidAbilities()
        {
            _validAbilityTable = new Dictionary<HeroCustomSkillStat, bool>();

            foreach(var heroCustomSkillStat in _heroData.customSkillStats)
            {
                foreach(var tag in heroCustomSkillStat.targetTag)
                {
                    if (skill.skillSo.tags.Contains(tag))
                    {
                        _validAbilityTable.Add(heroCustomSkillStat, true);
                        break;
                    }
                }
            }
        }
    }
}
