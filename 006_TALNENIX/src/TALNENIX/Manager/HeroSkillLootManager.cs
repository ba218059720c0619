/*
 * Drives skill offers and equips for a hero through the hero's RuntimeSkillLoot, a weighted table
 * of skill entries that can be enabled or disabled. Initialization picks the tutorial or normal
 * loot chart, enables default skills and sends the given equipped skills through the same equip
 * path. GetSkills offers candidates: recipe results first when equip slots are full, then weighted
 * random draws. Equipping a composite skill consumes equipped skills of its required types, raises
 * Remove and Equip events on HeroSkillEvent, reweights recipe results and, outside the tutorial
 * scene, saves newly unlocked skill types to local storage.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TALNENIX.World;
using Welnoria;
using Dradaria;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace TALNENIX.Manager
{
    public class HeroSkillLootManager : MMPersistentSingleton<HeroSkillLootManager>
    {
        [Header("WelnoRia")] 
        public DataLibrary unlockSkillDataLibrary;
        
        [Header("LootChart")] 
        public SkillLootSO NormalLootSO;
        public SkillLootSO TutorialLootSO;

        /// <summary>
        /// GetSkills and EquipSkill read heroActor.skillLoot, which this method creates when absent
        /// and configures.
        /// </summary>
        public void Initialization(HeroActor heroActor, List<SkillBaseSO> equippedSkills = null)
        {
            var isTutorial = heroActor.HeroData.type == HeroType.TutorialHero;
            // If the hero has no loot object, a new one is created here and stored back
            // on the hero.
            var skillLoot = heroActor.skillLoot ?? (heroActor.skillLoot = new RuntimeSkillLoot());
            
            // Tutorial heroes draw from TutorialLootSO; every other hero type draws from
            // NormalLootSO.
            skillLoot.SetUp(isTutorial ? TutorialLootSO : NormalLootSO);
            
            // Add DefaultSkills to SkillLoot
            foreach (var defaultSkill in heroActor.HeroData.defaultSkills)
            {
                // Default skills enter the table at weight 100, the baseline that boosted recipe
                // results at 100000 outweigh.
                skillLoot.EnableLoot(defaultSkill, 100);
            }
            
            // Add EquippedSkills to SkillLoot
            if (equippedSkills != null)
            {
                foreach (var skill in equippedSkills)
                {
                    // Each listed skill goes through the full equip path, so recipe consumption,
                    // events and unlock saving happen as for a live equip.
                    ProcessingEquip(heroActor, skill);
                }
            }
        }
        
        public List<SkillBaseSO> GetSkills(HeroActor heroActor, int num, int equipMaxCount)
        {
            return GetHeroSkillCandidates(heroActor, num, equipMaxCount);
        }
        
        /// <summary>
        /// Returns num entries for non-negative num; slots that can't be filled hold null, so
        /// callers must handle null skills.
        /// </summary>
        private List<SkillBaseSO> GetHeroSkillCandidates(HeroActor heroActor, int num, int equipMaxCount)
        {
            var skillLoot = heroActor.skillLoot;
            var equippedSkills = heroActor.skillHandler.equippedSkills;
            List<SkillBaseSO> candidates = new List<SkillBaseSO>();
            
            IEnumerable<WeightedSkillLootItem> skillLoots;
            // With every equip slot used, only upgrades are offered: results of recipes the
            // equipped set satisfies, then other enabled entries that share a type with an
            // equipped skill but are not the same skill object.
            if (equippedSkills.Count >= equipMaxCount)
            {
                var equippedSkillSOs = equippedSkills.Select(x => x.skillSo).ToList();
                
                var satisfiedRecipes = skillLoot.GetSatisfiedRecipes(equippedSkillSOs);
                // Distinct keeps a result reached by several recipes from being offered twice; a
                // result is offered only while its loot entry is enabled.
                foreach (var recipeSkill in satisfiedRecipes.Select(recipe => recipe.ResultSkill).Distinct())
                {
                    if (skillLoot.WeightedSkillLoots.Any(l => 
                            l.Skill == recipeSkill && l.IsEnable) && 
                        !candidates.Contains(recipeSkill))
                    {
                        candidates.Add(recipeSkill);
                    }
                }

                // Recipe results fill slots ahead of any random draw, and if they already cover
                // num the draw is skipped.
                if (candidates.Count >= num)
                {
                    return candidates.Take(num).ToList();
                }
                
                var equippedSkillTypes = equippedSkillSOs.Select(s => s.type).ToHashSet();
                skillLoots = skillLoot.WeightedSkillLoots
                    .Where(x => x.IsEnable)
                    .Where(x => equippedSkillTypes.Contains(x.Skill.type) && 
                                !equippedSkillSOs.Contains(x.Skill));
            }
            else
            {
                skillLoots = skillLoot.WeightedSkillLoots.Where(x => x.IsEnable);
            }
            
            // Draws are without replacement: the pool excludes recipe picks and each drawn entry
            // is removed, so total weight is summed again for every slot.
            var otherCandidates = skillLoots.Where(x => !candidates.Contains(x.Skill)).ToList();
            var otherCount = num - candidates.Count;
            for (var i = 0; i < otherCount; i++)
            {
                if (!otherCandidates.Any())
                {
                    candidates.Add(null);
                    continue;
                }

                var totalWeight = otherCandidates.Sum(x => x.Weight);
                if (totalWeight <= 0)
                {
                    candidates.Add(null);
                    continue;
                }
            
                // Walks cumulative weights: with weights 100 and 300 (total 400) and a roll of
                // 250, subtracting 100 leaves 150 and subtracting 300 leaves -150, so the second
                // entry is picked. An empty pool or zero total gives a null slot instead.
                var randomValue = Random.Range(0, totalWeight);
                WeightedSkillLootItem selectedItem = null;

                foreach (var item in otherCandidates)
                {
                    randomValue -= item.Weight;
                    if (randomValue < 0)
                    {
                        selectedItem = item;
                        break;
                    }
                }
                
                // If no entry drove the roll below zero, the slot is filled with null.
                if (selectedItem != null)
                {
                    candidates.Add(selectedItem.Skill);
                    otherCandidates.Remove(selectedItem);
                }else
                {
                    candidates.Add(null);
                }
            }
            
            return candidates;
        }

        public void EquipSkill(HeroActor heroActor, SkillBaseSO skillData)
        {
            ProcessingEquip(heroActor, skillData);
        }

        /// <summary>
        /// Works on a new list of the equipped skill objects plus the new one, so consumption and
        /// recipe checks see the state after equipping without touching the handler's list.
        /// </summary>
        private void ProcessingEquip(HeroActor heroActor, SkillBaseSO skillData)
        {
            D.Log("ProcessingEquip: " + skillData.name);
            var skillLoot = heroActor.skillLoot;
            var skillHandler = heroActor.skillHandler;

            var equippedSkillSOs = skillHandler.equippedSkills.Select(x => x.skillSo).ToList();
            equippedSkillSOs.Add(skillData);
        
            var matchingRecipe = skillLoot.GetRecipeWithResultSkill(skillData);

            // When the new skill is a recipe result, every entry in that list whose type the
            // recipe requires is consumed: a Remove event fires and the loot table is told it was
            // unequipped.
            if (matchingRecipe != null)
            {
                for (var i = 0; i < equippedSkillSOs.Count; i++)
                {
                    var equippedSkill = equippedSkillSOs[i];
                    if (equippedSkill == null) continue;

                    if(matchingRecipe.RequiredTypes.Contains(equippedSkill.type))
                    {
                        HeroSkillEvent.Trigger(HeroSkillEventTypes.Remove, equippedSkill);
                        skillLoot.ProcessUnequipSkill(equippedSkill);
                        // Marked null rather than removed so the indices of the running loop stay
                        // valid; RemoveAll drops the marks afterwards.
                        equippedSkillSOs[i] = null;
                    }
                }
            }
            equippedSkillSOs.RemoveAll(x => x == null);

            // Get recipes now satisfied
            var satisfiedRecipes = skillLoot.GetSatisfiedRecipes(equippedSkillSOs);
            
            D.Log($"satisfiedRecipes count: {satisfiedRecipes.Count}");
            foreach (var satisfiedRecipe in satisfiedRecipes)
            {
                // A result already in the prospective set is not boosted again.
                if (equippedSkillSOs.Contains(satisfiedRecipe.ResultSkill))
                {
                    D.Log("skipping satisfiedRecipe: " + satisfiedRecipe.ResultSkill.name + " - already equipped");
                    continue;
                }
                
                // Against a single default entry at 100, a result boosted to 100000 holds 100000
                // of 100100 total weight, about 99.9% of draws.
                D.Log("satisfiedRecipe: " + satisfiedRecipe.ResultSkill.name);
                // Enable result skill with high weight
                skillLoot.EnableLoot(satisfiedRecipe.ResultSkill, 100000);
            }

            // Disable composite skills that are no longer satisfied
            var enabledCompositeLoots = skillLoot.GetEnabledCompositeSkillLoots();
            // Consuming required skills can break recipes whose results were boosted earlier; each
            // enabled composite entry is checked against the post-equip set and disabled when no
            // satisfied recipe produces it.
            foreach (var compositeLoot in enabledCompositeLoots)
            {
                var isStillValid = skillLoot.GetSatisfiedRecipes(equippedSkillSOs).Any(recipe => recipe.ResultSkill == compositeLoot.Skill);
                if (!isStillValid)
                {
                    D.Log($"Disabling composite skill: {compositeLoot.Skill.name} - no longer valid combination");
                    skillLoot.DisableLoot(compositeLoot.Skill);
                }
            }
            
            // Events fire in this order: Remove for each consumed skill, then Equip for the new
            // one, before the loot table records the equip.
            HeroSkillEvent.Trigger(HeroSkillEventTypes.Equip, skillData);
            skillLoot.ProcessEquipSkill(skillData);
            
            // Unlock progress is not saved while the tutorial scene is active.
            if (SceneManager.GetActiveScene().name != SceneNavigatorKey.TUTORIAL)
            {
                UpdateUnlockStatusForEquippedSkills(heroActor, skillHandler);
            }
        }
        
        /// <summary>
        /// Reads the handler's own equipped list, not the prospective copy built during the equip.
        /// A skill some recipe produces unlocks its type on sight; any other skill unlocks its type
        /// only at level 3 or above, so level 2 does not and level 3 does. Each newly added type is
        /// written back at once.
        /// </summary>
        private void UpdateUnlockStatusForEquippedSkills(HeroActor heroActor, HeroSkillHandler skillHandler)
        {
            var unlockedSkillTypes = GetUnlockedSkillTypes();
            
            foreach (var equippedSkill in skillHandler.equippedSkills)
            {
                if (equippedSkill == null) continue;
                
                // First: Detect composite skill using recipe (more reliable than GetSkillSource)
                var isCompositeSkill = skillHandler.Hero.skillLoot.GetRecipeWithResultSkill(equippedSkill.skillSo) != null;
                
                if (isCompositeSkill)
                {
                    // Composite skill: Load and update unlock status directly
                    if (!unlockedSkillTypes.Contains(equippedSkill.skillSo.type))
                    {
                        unlockedSkillTypes.Add(equippedSkill.skillSo.type);
                        SaveUnlockedSkillTypes(unlockedSkillTypes);
                    }
                    D.Log($"Updated composite skill unlock status: {equippedSkill.skillSo.name} -> unlocked");
                }
                else
                {
                    // Normal skill: Simple if statement
                    if (equippedSkill.skillSo.level >= 3)
                    {
                        if (!unlockedSkillTypes.Contains(equippedSkill.skillSo.type))
                        {
                            unlockedSkillTypes.Add(equippedSkill.skillSo.type);
                            SaveUnlockedSkillTypes(unlockedSkillTypes);
                        }
                        D.Log($"Updated normal skill unlock status: {equippedSkill.skillSo.name} (Level: {equippedSkill.skillSo.level}) -> unlocked");
                    }
                }
            }
        }

        private List<HeroSkillType> GetUnlockedSkillTypes()
        {
            // Falls back to a new empty list when nothing is stored under the unlock key.
            return MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get(LocalSaveKey.SKILL_CHART_POPUP_UNLOCKED_SKILL_LIST, new List<HeroSkillType>());
        }
        
        private void SaveUnlockedSkillTypes(List<HeroSkillType> unlockedSkillTypes)
        {
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.SKILL_CHART_POPUP_UNLOCKED_SKILL_LIST, unlockedSkillTypes);
        }

        /// <summary>
        /// Determines skill unlock status using two-step OR logic:
        /// Step 1 (past/permanent): Load from saved unlock list
        /// Step 2 (current): Check currently equipped skills
        /// Returns true if EITHER methodology indicates unlocked
        /// </summary>
        private bool IsSkillUnlocked(HeroActor heroActor, SkillBaseSO skill, List<SkillCompositeRecipe> recipes)
        {
            // Step 1: Load from saved unlock list (permanent unlocks)
            var unlockedSkillTypes = GetUnlockedSkillTypes();
            if (unlockedSkillTypes.Contains(skill.type))
            {
                return true;
            }
            
            // Step 2: Check recipe requirements against equipped skills
            foreach (var recipe in recipes)
            {
                if (recipe.RequiredTypes.Contains(skill.type))
                {
                    // Check if any equipped skill meets the recipe requirements
                    if (heroActor?.skillHandler?.equippedSkills != null)
                    {
                        foreach (var equippedSkill in heroActor.skillHandler.equippedSkills)
                        {
                            if (equippedSkill.skillSo.type == skill.type && equippedSkill.skillSo.level >= recipe.RequiredLevel)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Determines unlock status for composite skills using OR logic:
        /// saved in the unlock list OR currently equipped
        /// </summary>
        private bool IsCompositeSkillUnlocked(HeroActor heroActor, SkillBaseSO compositeSkill)
        {
            // Condition: saved in the unlock list
            var unlockedSkillTypes = GetUnlockedSkillTypes();
            if (unlockedSkillTypes.Contains(compositeSkill.type))
            {
                return true;
            }
            
            // Condition: currently equipped
            if (heroActor?.skillHandler?.equippedSkills != null)
            {
                foreach (var equippedSkill in heroActor.skillHandler.equippedSkills)
                {
                    if (equippedSkill.skillSo.type == compositeSkill.type)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }
        
        private List<SkillBaseSO> LoadUnlockedSkill()
        {
            return new List<SkillBaseSO>();
        }

        /// <summary>
        /// Scans every SkillUnlockData in the library and returns the first whose HeroSkillType
        /// matches, or null when none does.
        /// </summary>
        public SkillUnlockData GetSkillUnlockData(HeroSkillType type)
        {
            var allSkillUnlockData = unlockSkillDataLibrary.GetAllRuntimeDataObjectsByType(typeof(SkillUnlockData), false);
            foreach(var dataObject in allSkillUnlockData)
            {
                var skillUnlockData = dataObject as SkillUnlockData;
                if(skillUnlockData != null && skillUnlockData.HeroSkillType == type)
                {
                    return skillUnlockData;
                }
            }
            return null;
        }
    }
}
