/*
 * Describes one hero skill: which heroes may use it, whether it is unlocked, its level, localized
 * text per level, and the resource costs to unlock it and to raise each level. Cost checks find
 * the cost's resource in the related data library by GUID and compare against, or subtract from,
 * the value on that resource's runtime clone. LoadDTO restores the saved unlock state and level
 * and takes the cost definitions back from the initial data object. Paying a cost and raising the
 * unlock or level-up events are separate calls, and neither one triggers the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Techtree;
using Dradaria;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    public class SkillUnlockData : DataObject
    {
        public SkillUnlockType Type;
        public HeroSkillType HeroSkillType;
        [SerializeField]
        public List<HeroType> DiscreteHeroTypes = new();
        [SerializeField]
        public bool IsHidden; // 에디터 인스펙터 파라미터

        [SerializeField]
        private List<StringPair> stringPairsByLevel = new List<StringPair>();
        /// <summary>
        /// Read by IsValidForSkillInventory for hidden skills and by IsValidForSkillLoot.
        /// </summary>
        [WelnoriaSerialize] public bool Unlocked;
        /// <summary>
        /// Indexes both the per-level text and LevelUpActions. A level past the end of either list
        /// falls back to that list's last entry.
        /// </summary>
        public int Level;

        public SkillUnlockAction UnlockAction = new SkillUnlockAction();
        public List<LevelUpAction> LevelUpActions = new List<LevelUpAction>();

        /// <summary>
        /// A hidden skill qualifies only once it is unlocked, whatever its hero list says.
        /// Otherwise an empty DiscreteHeroTypes list admits every hero, and a non-empty list admits
        /// only the heroes it names.
        /// </summary>
        public bool IsValidForSkillInventory(HeroType heroType)
        {
            if (IsHidden)
            {
                return Unlocked;
            }

            if (DiscreteHeroTypes.Count == 0)
            {
                return true;
            }

            return DiscreteHeroTypes.Contains(heroType);
        }

        public LocalizedString Title
        {
            get
            {
                // An empty list returns null instead of letting Last() throw.
                if (stringPairsByLevel.Count == 0)
                {
                    return null;
                }

                // Example: with 3 text entries, Level 1 reads entry 1 and Level 5 reads the last
                // entry, index 2.
                if (Level >= stringPairsByLevel.Count)
                {
                    return stringPairsByLevel.Last().title;
                }

                return stringPairsByLevel[Level].title;
            }
        }

        public LocalizedString Desc
        {
            get
            {
                if (stringPairsByLevel.Count == 0)
                {
                    return null;
                }

                if (Level >= stringPairsByLevel.Count)
                {
                    return stringPairsByLevel.Last().desc;
                }
            
                return stringPairsByLevel[Level].desc;
            }
        }

        public bool IsValidForSkillLoot
        {
            get
            {
                // None, ETC and HeroDefaultSkill are never offered as loot. Every other type is
                // offered only once it is unlocked.
                if (Type == SkillUnlockType.None || Type == SkillUnlockType.ETC || Type == SkillUnlockType.HeroDefaultSkill)
                {
                    return false;
                }

                return Unlocked;
            }
        }

        public event UnityAction<SkillUnlockData> UnlockEvent;
        public event UnityAction<SkillUnlockData> LevelUpEvent;

        // ───────────────────────────────────────── UNLOCK 로직 ─────────────────────────────────────────
        public ActionCost GetUnlockCost()
        {
            return UnlockAction.cost;
        }

        public bool CanConsumeUnlockCost()
        {
            var cost = GetUnlockCost();
            // Affordable when the resource value is at least the amount. Example: a value of 50
            // passes for a cost of 50 and fails for a cost of 51.
            var resourceData = relatedLibraryObject.GetInitialDataObjectByGuid(cost.resource.guid).runtimeClone as TechtreeResources;
            return !(resourceData.value < cost.amount);
        }

        public bool ConsumeUnlockCost()
        {
            // Checking first means the subtraction happens only when the value is at least the
            // amount, so this call never takes a non-negative value below zero.
            if (!CanConsumeUnlockCost()) { return false; }
            var cost = GetUnlockCost();
            var resourceData = relatedLibraryObject.GetInitialDataObjectByGuid(cost.resource.guid).runtimeClone as TechtreeResources;
            resourceData.value -= cost.amount;
            return true;
        }

        public ActionCost GetLevelUpCost(int level)
        {
            // Null means there are no level-up costs. Example: with 2 actions, level 4 uses the
            // cost of the action at index 1.
            if (LevelUpActions.Count <= 0) { return null; }
            if (level >= LevelUpActions.Count) { return LevelUpActions.Last().cost; }
            return LevelUpActions[level].cost;
        }

        public bool CanConsumeLevelUpCost()
        {
            var cost = GetLevelUpCost(Level);
            // A null cost makes a level-up unaffordable, so ConsumeLevelUpCost returns false
            // without touching any resource.
            if (cost == null) { return false; }
            var resourceData = relatedLibraryObject.GetInitialDataObjectByGuid(cost.resource.guid).runtimeClone as TechtreeResources;
            return !(resourceData.value < cost.amount);
        }

        public bool ConsumeLevelUpCost()
        {
            if (!CanConsumeLevelUpCost()) { return false; }
            // Pays for the current Level only; this method does not increment Level.
            var cost = GetLevelUpCost(Level);
            var resourceData = relatedLibraryObject.GetInitialDataObjectByGuid(cost.resource.guid).runtimeClone as TechtreeResources;
            resourceData.value -= cost.amount;
            return true;
        }

        public virtual void LoadDTO(SkillUnlockDTO dto)
        {
            var initialData = GetInitialDataObject() as SkillUnlockData;
            Unlocked = dto.Unlocked;
            Level = dto.CurrentLevel;
            // These assign references to the initial object's action instances, so a later change
            // made through these fields also changes the initial data.
            UnlockAction = initialData.UnlockAction;
            LevelUpActions = initialData.LevelUpActions;
        }

        public void TriggerUnlock()
        {
            // With no subscribers, nothing happens.
            UnlockEvent?.Invoke(this);
        }

        public void TriggerLevelUp()
        {
            LevelUpEvent?.Invoke(this);
        }

        [Serializable]
        public class StringPair
        {
            public LocalizedString title;
            public LocalizedString desc;
        }

        [Serializable]
        public class ActionCost
        {
            public TechtreeResources resource;
            public int amount;
        }

        [Serializable]
        public class SkillUnlockAction
        {
            public ActionCost cost;
        }
        
        [Serializable]
        public class LevelUpAction
        {
            public ActionCost cost;
        }
    }
}
