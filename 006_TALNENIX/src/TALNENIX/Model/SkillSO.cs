/*
 * Defines skill assets and the runtime data built from them. SkillBaseSO holds a skill's type,
 * level, stats and upgrades, and SkillSO adds firing data and can lay out spawn origins on an arc.
 * CopyUpgradeToPattern folds a SkillSO's level-unlocked upgrades into an AdditionalSkillPattern,
 * which ApplyAdditionalBulletPatterns and ApplyAdditionalPattern later push onto bullet stats and
 * a HeroSkill. The loot table, weighted entries and composite recipes are the serializable records
 * that RuntimeSkillLoot copies per run, and SkillPattern is the plain snapshot that
 * CreateRuntimePattern returns.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.World;
using UnityEngine;
using Dradaria;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;

namespace TALNENIX.Model {
    /// <summary>
    /// Shared skill asset whose level decides which skillUpgrades CopyUpgradeToPattern applies.
    /// </summary>
    public class SkillBaseSO : ScriptableObject {
        public SkillActionType actionType;
        public bool isDefaultSkill;
        public HeroSkillType type;
        public Sprite icon;
        public HeroSkill skillPrefab;
        /// <summary>
        /// The inspector keeps level at 1 or more, which matches the level &gt;=
        /// RequiredUpgradeCount + 1 threshold in CopyUpgradeToPattern.
        /// </summary>
        [MinAttribute(1)]
        public int level = 1;
        public string[] tags;

        public SkillStatContainer statsContainer;
        public SkillStatContainerSO statsContainerSO;
        
        public BaseSkillUpgrade[] skillUpgrades;

        public string titleKey;
        public string descKey;
        
        /// <summary>
        /// Builds statsContainer from the referenced SkillStatContainerSO with new definition and
        /// override lists, then clears the reference. A second call therefore logs an error and
        /// leaves the container as it is.
        /// </summary>
        private void CopySOToContainer() {
            if (statsContainerSO == null) {
                Dradaria.D.LogError("statsContainerSO is null");
                return;
            }
            statsContainer = new SkillStatContainer();
            statsContainer.definitions = statsContainerSO.definitions.ToList();
            statsContainer.overrides = statsContainerSO.overrides.ToList();
            statsContainerSO = null;
        }

    }

    public class SkillSO : SkillBaseSO {
        public SkillPositionType skillPositionType;
        public SkillTargetType skillTargetType;
        public int shotsCount;
        public List<BulletSpawnOrigin> spawnOrigins;
        public bool searchTargetEverySpawnBullet;
        public RequestWeaponShotSequence[] sequences;
        public BulletActionData[] bulletActions;
        /// <summary>
        /// Initialised so a new asset starts with an empty pattern; CopyUpgradeToPattern also
        /// recreates it if it is null.
        /// </summary>
        public AdditionalSkillPattern addtionalPattern = new ();

        /// <summary>
        /// Replaces spawnOrigins with bulletCount origins spread evenly over maxAngle and centred
        /// on 0: maxAngle 100 with 3 bullets gives angles -50, 0 and 50. Each origin sits at the
        /// length of firstPosition along its angle, so only that length is used, and every origin
        /// shares firstRotation. A bulletCount of 0 leaves an empty list.
        /// </summary>
        public void UpdateSpawnOriginWIthMaxAngle(
            float maxAngle, int bulletCount, float firstRotation, Vector2 firstPosition) {
                
            spawnOrigins = new();
            var newAngle = bulletCount > 1 ? -maxAngle * 0.5f : 0f;
            // A bulletCount of 1 places the single bullet at the centre.
            var anglePerBullet = bulletCount > 1 ? maxAngle / (bulletCount - 1) : 0f;

            for (int i = 0; i < bulletCount; i++) {
                var bulletAngle = newAngle + (anglePerBullet * i);
                var origin = new BulletSpawnOrigin {
                    rotation = firstRotation,
                    isBulletDirectionWeaponToOrigin = true,
                    position = Vector2.right.MMRotate(bulletAngle) * firstPosition.magnitude
                };

                spawnOrigins.Add(origin);
            }
        }

        /// <summary>
        /// Folds every upgrade whose RequiredUpgradeCount + 1 is at most level into the pattern or
        /// the stat overrides, so level 1 picks up upgrades with RequiredUpgradeCount 0. Numeric
        /// pattern values keep the largest value seen, not a sum: unlocked pierce upgrades of 1 and
        /// 2 give 2. They are never lowered, so repeated calls can only raise them. Animation and
        /// cluster data take the last unlocked upgrade in array order.
        /// </summary>
        public void CopyUpgradeToPattern() {
            if (skillUpgrades == null) {
                Dradaria.D.LogError("skillUpgrades is null");
                return;
            }
            if (addtionalPattern == null) addtionalPattern = new ();
            foreach (var upgrade in skillUpgrades) {
                if (level >= (upgrade.RequiredUpgradeCount + 1)) {
                    // Attack-weight and cooldown upgrades overwrite the matching override in
                    // statsContainer instead of the pattern, and the last unlocked one wins.
                    if (upgrade is SkillAttackPowerWeightUpgrade) {
                        var target = statsContainer.GetOverride(SkillStat.ATTACK_WEIGHT_DEF_ID);
                        if (target == null) {
                            Dradaria.D.LogError("target is null");
                            // Moves on to the next upgrade when the stat has no override to write
                            // into.
                            continue;
                        }
                        target.SetValue(upgrade.Value);
                    }
                    if (upgrade is SkillCooldownUpgrade) {
                        var target = statsContainer.GetOverride(SkillStat.COOLDOWN_DEF_ID);
                        if (target == null) {
                            Dradaria.D.LogError("target is null");
                            continue;
                        }

                        target.SetValue(upgrade.Value);
                    }
                    if (upgrade is SkillAdditionalPierceUpgrade) {
                        int addValue = (int)upgrade.Value;
                        if (addValue > addtionalPattern.additionalPierce)
                            addtionalPattern.additionalPierce = addValue;
                    }
                    if (upgrade is SkillAdditionalRicochetUpgrade) {
                        int addValue = (int)upgrade.Value;
                        if (addValue > addtionalPattern.additionalRicochet)
                            addtionalPattern.additionalRicochet = addValue;
                    }
                    if (upgrade is SkillAdditionalReboundUpgrade) {
                        int addValue = (int)upgrade.Value;
                        if (addValue > addtionalPattern.additionalRebound)
                            addtionalPattern.additionalRebound = addValue;
                    }
                    if (upgrade is BulletScaleUpgrade) {
                        float scale = upgrade.Value;
                        if (scale > addtionalPattern.bulletScale)
                            addtionalPattern.bulletScale = scale;
                    }
                    if (upgrade is BulletClusterScaleUpgrade) {
                        float scale = upgrade.Value;
                        if (scale > addtionalPattern.bulletClusterScale)
                            addtionalPattern.bulletClusterScale = scale;
                    }
                    if (upgrade is SkillBulletSpriteAnimationUpgrade animationUpgrade) {
                        addtionalPattern.bulletAnimationName = animationUpgrade.AnimationName;
                    }
                    if (upgrade is SkillClusterUpgrade clusterUpgrade) {
                        addtionalPattern.ClusterDataToApply = clusterUpgrade.ClusterDataToApply;
                    }
                }
            }
        }
        /// <summary>
        /// The returned pattern refers to the same spawnOrigins list and arrays. A later
        /// UpdateSpawnOriginWIthMaxAngle assigns a new list and so leaves patterns that were
        /// already made unchanged.
        /// </summary>
        public SkillPattern CreateRuntimePattern() {
            return new SkillPattern {
                skillPositionType = this.skillPositionType,
                skillTargetType = this.skillTargetType,
                shotsCount = this.shotsCount,
                spawnOrigins = this.spawnOrigins,
                searchTargetEverySpawnBullet = this.searchTargetEverySpawnBullet,
                sequences = this.sequences,
                bulletActions = this.bulletActions
            };
        }
        
        /// <summary>
        /// Pushes the pattern's stored values onto a bullet's stats and skips any value still at
        /// its zero default. Pierce, ricochet and rebound are attached as additive modifiers keyed
        /// by the stat id, and an integer record starting at 0 is created when one is missing.
        /// </summary>
        public void ApplyAdditionalBulletPatterns(RuntimeStatsContainer bulletStats) {
            if (addtionalPattern == null) return;
            if (addtionalPattern.additionalPierce > 0) {
                if (bulletStats.Records.TryGetValue(SkillStat.ADDITIONAL_PIERCE_DEF_ID, out var record)) {
                    record.SetModifier(SkillStat.ADDITIONAL_PIERCE_DEF_ID, OperatorType.Add, addtionalPattern.additionalPierce);
                }else {
                    var def = new StatRecord(new RuntimeStatDefinition(SkillStat.ADDITIONAL_PIERCE_DEF_ID, StatValueType.Integer, false, 0), null);
                    def.SetModifier(SkillStat.ADDITIONAL_PIERCE_DEF_ID, OperatorType.Add, addtionalPattern.additionalPierce);
                    bulletStats.Records.Add(SkillStat.ADDITIONAL_PIERCE_DEF_ID, def);
                }
            }

            if (addtionalPattern.additionalRicochet > 0) {
                if (bulletStats.Records.TryGetValue(SkillStat.ADDITIONAL_RICOCHET_DEF_ID, out var record)) {
                    record.SetModifier(SkillStat.ADDITIONAL_RICOCHET_DEF_ID, OperatorType.Add, addtionalPattern.additionalRicochet);
                }
                else {
                    var def = new StatRecord(new RuntimeStatDefinition(SkillStat.ADDITIONAL_RICOCHET_DEF_ID, StatValueType.Integer, false, 0), null);
                    def.SetModifier(SkillStat.ADDITIONAL_RICOCHET_DEF_ID, OperatorType.Add, addtionalPattern.additionalRicochet);
                    bulletStats.Records.Add(SkillStat.ADDITIONAL_RICOCHET_DEF_ID, def);
                }
            }

            if (addtionalPattern.additionalRebound > 0) {
                if (bulletStats.Records.TryGetValue(SkillStat.ADDITIONAL_REBOUND_DEF_ID, out var record)) {
                    record.SetModifier(SkillStat.ADDITIONAL_REBOUND_DEF_ID, OperatorType.Add, addtionalPattern.additionalRebound);
                }else {
                    var def = new StatRecord(new RuntimeStatDefinition(SkillStat.ADDITIONAL_REBOUND_DEF_ID, StatValueType.Integer, false, 0), null);
                    def.SetModifier(SkillStat.ADDITIONAL_REBOUND_DEF_ID, OperatorType.Add, addtionalPattern.additionalRebound);
                    bulletStats.Records.Add(SkillStat.ADDITIONAL_REBOUND_DEF_ID, def);
                }
            }

            // Bullet scale sets the record's base value instead of adding a modifier.
            if (addtionalPattern.bulletScale > 0) {
                if (bulletStats.Records.TryGetValue(SkillStat.BULLET_SCALE_DEF_ID, out var record)) {
                    record.Definition.SetValue(addtionalPattern.bulletScale);
                }else {
                    var def = new StatRecord(new RuntimeStatDefinition(SkillStat.BULLET_SCALE_DEF_ID, StatValueType.Float, false, 0), null);
                    def.Definition.SetValue(addtionalPattern.bulletScale);
                    bulletStats.Records.Add(SkillStat.BULLET_SCALE_DEF_ID, def);
                }
            }
            if (addtionalPattern.bulletClusterScale > 0) {
                // An existing cluster-scale record gets an additive modifier, while a missing one
                // is created with the scale as its base value.
                if (bulletStats.Records.TryGetValue(SkillStat.BULLET_CLUSTER_SCALE_DEF_ID, out var record)) {
                    record.SetModifier(SkillStat.BULLET_CLUSTER_SCALE_DEF_ID, OperatorType.Add, addtionalPattern.bulletClusterScale);
                }else {
                    var def = new StatRecord(new RuntimeStatDefinition(SkillStat.BULLET_CLUSTER_SCALE_DEF_ID, StatValueType.Float, false, 0), null);
                    def.Definition.SetValue(addtionalPattern.bulletClusterScale);
                    bulletStats.Records.Add(SkillStat.BULLET_CLUSTER_SCALE_DEF_ID, def);
                }
            }
        }

        /// <summary>
        /// Hands the stored bullet animation and cluster data to the live skill. An empty animation
        /// name or null cluster data leaves that part of the skill untouched.
        /// </summary>
        public void ApplyAdditionalPattern(HeroSkill skill) {
            if (addtionalPattern == null) return;

            if (addtionalPattern.bulletAnimationName != string.Empty) {
                skill.SetRuntimeBulletAnimation(addtionalPattern.bulletAnimationName);
            }

            if (addtionalPattern.ClusterDataToApply != null) {
                skill.SetRuntimeBulletCluster(addtionalPattern.ClusterDataToApply);
            }
        }
    }
    public class SkillSet : ScriptableObject {
        public SkillBaseSO[] skills;
    }

    /// <summary>
    /// Loot table asset whose weighted entries and recipes RuntimeSkillLoot.SetUp copies into
    /// runtime lists.
    /// </summary>
    public class SkillLootSO : ScriptableObject {
        public List<WeightedSkillLootItem> WeightedSkillLoots;
        public List<SkillCompositeRecipe> CompositeRecipes;
        public List<SkillBaseSO> ForbiddenForLoots;
    }

    [System.Serializable]
    public class WeightedSkillLootItem {
        public SkillBaseSO Skill;
        public int Weight;
        public bool IsEnable;

        /// <summary>
        /// A parameterless entry starts enabled, with no skill and a weight of 0.
        /// </summary>
        public WeightedSkillLootItem() {
            Skill = null;
            Weight = 0;
            IsEnable = true;
        }

        public WeightedSkillLootItem(SkillBaseSO skill, int weight, bool isEnable) : this() {
            Skill = skill;
            Weight = weight;
            IsEnable = isEnable;
        }

        /// <summary>
        /// Copy constructor; the copy refers to the same skill asset as the source.
        /// </summary>
        public WeightedSkillLootItem(WeightedSkillLootItem item) : this(item.Skill, item.Weight, item.IsEnable) { }
    }

    [System.Serializable]
    public class SkillCompositeRecipe {
        public List<HeroSkillType> RequiredTypes;
        public int RequiredLevel;
        public SkillBaseSO ResultSkill;

        public SkillCompositeRecipe() {
            RequiredTypes = new List<HeroSkillType>();
            RequiredLevel = 0;
            ResultSkill = null;
        }

        public SkillCompositeRecipe(List<HeroSkillType> requiredTypes, int requiredLevel, SkillBaseSO resultSkill) : this() {
            RequiredTypes = requiredTypes;
            RequiredLevel = requiredLevel;
            ResultSkill = resultSkill;
        }

        /// <summary>
        /// Copies the fields only, so the copy shares the RequiredTypes list with the source
        /// recipe.
        /// </summary>
        public SkillCompositeRecipe(SkillCompositeRecipe recipe) : this(recipe.RequiredTypes, recipe.RequiredLevel, recipe.ResultSkill) { }
    }
    /// <summary>
    /// Snapshot of SkillSO's firing fields, filled by CreateRuntimePattern.
    /// </summary>
    [System.Serializable]
    public class SkillPattern {
        public SkillPositionType skillPositionType;
        public SkillTargetType skillTargetType;
        public int shotsCount;
        public List<BulletSpawnOrigin> spawnOrigins;
        public bool searchTargetEverySpawnBullet;
        public RequestWeaponShotSequence[] sequences;
        public BulletActionData[] bulletActions;
    }

    /// <summary>
    /// Upgrade results gathered by CopyUpgradeToPattern. Zero, empty or null values mean no such
    /// upgrade and are skipped when applied.
    /// </summary>
    [System.Serializable]
    public class AdditionalSkillPattern {
        public int additionalPierce = 0;
        public int additionalRicochet = 0;
        public int additionalRebound = 0;
        public string bulletAnimationName = string.Empty;
        public float bulletScale = 0f;
        public float bulletClusterScale = 0f;
        public BulletClusterData ClusterDataToApply;
    }

    public class TransformSkillSO : SkillBaseSO {
        public SkillBaseSO TransformedSkill;
        public string TransformDurationKey;
        public string AdditionalMovementKey;
        public string AdditionalArmourKey;
        
        public MMF_Player TransformFeedback;
        public MMF_Player DetransformFeedback;
    }
}
