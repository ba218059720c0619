/*
 * Keeps a per-run, mutable copy of a SkillLootSO's weighted loot entries and composite recipes,
 * and changes which entries can drop as skills are equipped, unequipped or banned. SetUp must run
 * first to fill the lists from the asset. Equip and unequip handling toggle IsEnable on entries of
 * one skill type through EnableLoot and DisableLoot. The banned list makes EnableLoot refuse a
 * composite result skill until the next SetUp. Entries are matched by skill type and level, not by
 * asset reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Dradaria;

namespace TALNENIX.Model {
    [Serializable]
    public class RuntimeSkillLoot {
        /// <summary>
        /// runtime mutable
        /// </summary>
        public List<WeightedSkillLootItem> WeightedSkillLoots { get; private set; } = new();

        /// <summary>
        /// runtime mutable
        /// </summary>
        public List<SkillCompositeRecipe> CompositeRecipes { get; private set; } = new();

        /// <summary>
        /// Composite result skills that BanSkill has blocked; only SetUp clears them.
        /// </summary>
        private List<SkillBaseSO> bannedSkills = new();

        public void SetUp(SkillLootSO lootSO) {
            var lootSOWeightedSkillLoots = lootSO.WeightedSkillLoots;
            var lootSOCompositeRecipes = lootSO.CompositeRecipes;

            // Fresh lists replace the old ones, so calling SetUp again discards earlier edits and
            // bans. Each loot item is a new object, but a copied recipe still shares its
            // RequiredTypes list with the asset.
            WeightedSkillLoots = new();
            CompositeRecipes = new();
            bannedSkills = new();

            foreach (var item in  lootSOWeightedSkillLoots) {
                WeightedSkillLoots.Add(new WeightedSkillLootItem(item));
            }
            foreach (var item in lootSOCompositeRecipes) {
                CompositeRecipes.Add(new SkillCompositeRecipe(item));
            }
        }

        public List<SkillCompositeRecipe> GetSatisfiedRecipes(List<SkillBaseSO> skillDatas) {
            var matchedRecipes = new List<SkillCompositeRecipe>();

            foreach (var recipe in CompositeRecipes) {
                var requiredLevel = recipe.RequiredLevel;
                // Every required type needs some skill of that type at or above RequiredLevel that
                // is not the recipe's own result. For example, types [A, B] at level 3 fail when B
                // is only level 2, and an empty RequiredTypes always matches.
                var isMatch = recipe.RequiredTypes.All(req =>
                                                  skillDatas.Any(s => s.type == req && s.level >= requiredLevel && s != recipe.ResultSkill));
                
                if (isMatch) {
                    matchedRecipes.Add(recipe);
                }
            }

            return matchedRecipes;
        }

        public SkillCompositeRecipe GetRecipeWithResultSkill(SkillBaseSO skillData) {
            return CompositeRecipes.FirstOrDefault(x => x.ResultSkill == skillData);
        }

        public WeightedSkillLootItem GetLoot(HeroSkillType type, int level) {
            // Needs an exact type and level match; returns null when no entry exists.
            return WeightedSkillLoots.Find(x => x.Skill.type == type && x.Skill.level == level);
        }

        public List<WeightedSkillLootItem> GetAllLoot(HeroSkillType type) {
            return WeightedSkillLoots
                .Where(x => x.Skill.type == type)
                .OrderBy(x => x.Skill.level)
                .ToList();
        }

        /// <summary>
        /// Returns list of skills with type CompositeResultSkills that are enabled
        /// </summary>
        public List<WeightedSkillLootItem> GetEnabledCompositeSkillLoots() {
            var results = CompositeRecipes;
            var returnResult = new List<WeightedSkillLootItem>();

            // A result skill shared by two recipes yields its loot entry twice.
            foreach (var r in results) {
                var resultSkill = GetLoot(r.ResultSkill.type, r.ResultSkill.level);
                if (resultSkill != null && resultSkill.IsEnable) {
                    returnResult.Add(resultSkill);
                }
            }
            return returnResult;
        }

        public bool BanSkill(SkillBaseSO skillData) {
            if (skillData == null) {
                return false;
            }

            var compRecipe = GetRecipeWithResultSkill(skillData); 
            // Only skills that are the result of some recipe can be banned; banning the same skill
            // a second time returns false.
            if (compRecipe == null) {
                D.Log($"BanSkill Failed: {skillData.name} is not a composite skill.");
                return false;
            }

            if (!bannedSkills.Contains(skillData)) {
                bannedSkills.Add(skillData);
                DisableLoot(skillData);
                D.Log($"BanSkill: {skillData.name}");
                return true;
            }

            return false;
        }

        public void EnableLoot(SkillBaseSO skillData, int weight) {
            if (bannedSkills.Contains(skillData)) {
                D.Log($"EnableLoot Blocked (Banned): {skillData.name}");
                return;
            }

            // An existing entry keeps its place and takes the new weight; otherwise a new enabled
            // entry is appended.
            var lootItem = WeightedSkillLoots.FirstOrDefault(x => x.Skill.type == skillData.type && x.Skill.level == skillData.level);

            if (lootItem != null) {
                lootItem.Weight = weight;
                lootItem.IsEnable = true;
                D.Log($"UpdateLoot: name {skillData.name} level:{skillData.level} weight: {weight}");
                return;
            }

            var newItem = new WeightedSkillLootItem(skillData, weight, isEnable: true);
            WeightedSkillLoots.Add(newItem);
            D.Log($"AddLoot: name {skillData.name} level:{skillData.level} weight: {weight}");
        }

        public void DisableLoot(SkillBaseSO skillData) {
            var lootItem = WeightedSkillLoots.FirstOrDefault(x => x.Skill.type == skillData.type && x.Skill.level == skillData.level);
            if (lootItem != null) {
                D.Log($"RemoveLoot: name {skillData.name} level:{skillData.level}");
                // The entry stays in the list with its weight, so EnableLoot can restore it later.
                lootItem.IsEnable = false;
            }
        }

        public void ProcessUnequipSkill(SkillBaseSO skillData) {
            // GetAllLoot sorts by level, so after every entry of this type is disabled, only the
            // lowest-level one is re-enabled with its stored weight, unless it is banned.
            var lootItems = GetAllLoot(skillData.type);
            if (lootItems != null) {
                foreach (var item in lootItems) {
                    DisableLoot(item.Skill);
                }

                var firstLootItem = lootItems.FirstOrDefault();
                if (firstLootItem != null) {
                    EnableLoot(firstLootItem.Skill, firstLootItem.Weight);
                }
            }
        }
        public void ProcessEquipSkill(SkillBaseSO skillData) {
            var lootItems = GetAllLoot(skillData.type);
            if (lootItems != null) {
                foreach (var item in lootItems) {
                    // Only the entry exactly one level above the equipped skill stays enabled:
                    // equipping level 2 enables level 3 and disables levels 1, 2 and 4.
                    if (item.Skill.level <= skillData.level || item.Skill.level - skillData.level > 1) {
                        DisableLoot(item.Skill);
                    } else {
                        EnableLoot(item.Skill, item.Weight);
                    }
                }
            }
        }

    }
}
