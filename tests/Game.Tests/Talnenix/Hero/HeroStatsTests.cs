/*
 * Tests for how the hero's stats are built and changed. Stat, NPC and equipment assets go into
 * HeroTest's inventory library before Enter, and the facts read maximum health, flat armour from
 * DamageResistance and movement speed on the spawned hero. The facts also cover runtime changes
 * through equipment and contract events, the upgrade stats rolled for a level gained in the
 * dungeon, and the modifier order of a bare StatsContainer. Meta and Weapon are builders shared by
 * the facts.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Model;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using TALNENIX.Manager;
using UnityEngine;
using Welnoria.Stats;
using Welnoria.Techtree;
using Xunit;
using HeroStat = TALNENIX.Common.Constant.HeroStat;

namespace Game.Tests.Talnenix.Hero
{
    public class HeroStatsTests : HeroTest
    {
        /// <summary>
        /// Builds a StatMeta holding one modifier on the given stat, flat unless told otherwise.
        /// </summary>
        static StatMeta Meta(StatTypes stat, float value, BasicModifierType type = BasicModifierType.Flat) =>
            new StatMeta { Modifiers = { new StatModifierData { TargetStatType = stat, StatType = type, Value = value } } };

        /// <summary>A weapon of the hero library whose normal rarity adds the meta, boosted ×1 at every level.</summary>
        EquipmentData Weapon(StatMeta meta, EquipmentTypeTarget equipped)
        {
            var weapon = ScriptableObject.CreateInstance<EquipmentData>();
            weapon.rarity = RarityType.Normal;
            weapon.targetEquipID = EquipmentTypeTarget.Weapon;
            // The equipped slot decides whether the weapon's meta counts: a weapon left at None
            // adds nothing, as the first fact shows.
            weapon.currentEquipped = equipped;
            weapon.baseStatMetas.Add(meta);
            // A constant curve of 1 from 0 to 10 leaves the meta unscaled at any level in that
            // range.
            weapon.levelDatas.Add(new EquipmentLevelData { rarity = RarityType.Normal, levelBoostCurve = AnimationCurve.Constant(0, 10, 1) });
            inventory.AddInitialDataObject(weapon);
            return weapon;
        }

        [Fact]
        public void A_spawned_hero_builds_its_stats_from_its_data_upgrades_npcs_and_equipment_into_health_armour_and_speed()
        {
            heroSO.customStats.Add(new HeroCustomStat { targetStatId = HeroStat.HEALTH_DEF_ID, operation = OperatorType.Add, value = 50 });
            var stats = ScriptableObject.CreateInstance<HeroStatsData>();
            var level1 = new LevelUpgradeStats(1);
            // At level 1 movement gains half again: the base 6 × 1.5 = 9.
            level1.AddStat(new HeroCustomStat { targetStatId = HeroStat.MOVEMENT_SPEED_DEF_ID, operation = OperatorType.MultiplyAdd, value = 0.5f });
            Set(stats, "levelUpgradeStats", new List<LevelUpgradeStats> { level1 });
            inventory.AddInitialDataObject(stats);
            var npc = ScriptableObject.CreateInstance<NpcData>();
            npc.title = "Smith";
            // Only a batched NPC adds its meta, giving armour 10 + 5 = 15.
            npc.isBatched = true;
            npc.statMetas.Add(Meta(StatTypes.Armour, 5));
            inventory.AddInitialDataObject(npc);
            Weapon(Meta(StatTypes.Health, 20), EquipmentTypeTarget.Weapon);
            Weapon(Meta(StatTypes.Health, 1000), EquipmentTypeTarget.None);
            var announced = new List<string>();
            // Records the id of every stat record announced, so the magnetic distance check can
            // show it was broadcast.
            HeroStatEvent.Register(record => announced.Add(record.Definition.Id));

            Enter();

            // Health 100 + 50 (custom) + 20 (equipped weapon; the one only owned adds nothing).
            Assert.Equal(170f, Hero.CharacterHealth.MaximumHealth);
            Assert.Equal(170f, Hero.CharacterHealth.CurrentHealth);
            Assert.Equal(15f, Hero.GetComponent<DamageResistance>().FlatDamageReduction);
            Assert.Equal(9f, Hero.GetMovement());
            Assert.Contains(HeroStat.MAGNETIC_DISTANCE_DEF_ID, announced);
            Assert.Equal(5f, Hero.magneticEnabler.MagneticRange);
        }
    
        [Fact]
        public void Equipping_enhancing_fitting_detaching_and_contracts_change_the_hero_modifiers()
        {
            Weapon(Meta(StatTypes.Health, 20), EquipmentTypeTarget.Weapon);
            var axe = Weapon(Meta(StatTypes.Health, 30), EquipmentTypeTarget.None);
            axe.levelDatas[0].levelBoostCurve = AnimationCurve.Linear(1, 1, 2, 2);
            var gold = ScriptableObject.CreateInstance<TechtreeResources>();
            inventory.AddInitialDataObject(gold);
            axe.actionMetas.Add(new EquipmentEventActionMeta { rarity = RarityType.Normal, enhanceRequire = new EnhanceRequire { resource = gold, baseValue = 1 } });
            var gem = ScriptableObject.CreateInstance<ArtifactData>();
            gem.baseStatMeta = Meta(StatTypes.Armour, 4);
            gem.LevelData.levelBoostCurve = AnimationCurve.Constant(0, 10, 1);
            inventory.AddInitialDataObject(gem);
            var npc = ScriptableObject.CreateInstance<NpcData>();
            npc.title = "Smith";
            npc.statMetas.Add(Meta(StatTypes.Armour, 5));
            inventory.AddInitialDataObject(npc);
            Enter();
            var health = Hero.CharacterHealth;
            var armour = Hero.GetComponent<DamageResistance>();

            // Changes are made on the runtime clone the game works with, not on the asset itself.
            var runtimeAxe = (EquipmentData)axe.runtimeClone;
            runtimeAxe.Equip();
            // The axe takes the weapon slot from the first weapon: 100 + 30 = 130.
            Assert.Equal(130f, health.MaximumHealth);
            runtimeAxe.Enhance();
            // Enhancing raises the axe to level 2, where the linear curve gives a boost of 2: 100
            // + 30 × 2 = 160.
            Assert.Equal(160f, health.MaximumHealth);
            ((ArtifactData)gem.runtimeClone).Equip(runtimeAxe, 0);
            // The gem fitted in slot 0 of the equipped axe adds 4 armour.
            Assert.Equal(14f, armour.FlatDamageReduction);
            runtimeAxe.Detach();
            Assert.Equal(100f, health.MaximumHealth);
            // Detaching removes the axe's health and its gem's armour together.
            Assert.Equal(10f, armour.FlatDamageReduction);
            ((NpcData)npc.runtimeClone).isBatched = true;
            // The contract event re-reads the NPC's batched flag, adding its 5 armour when set and
            // removing it when cleared.
            ContractEvent.Trigger(ContractEventTypes.OnContract, null, "smith");
            Assert.Equal(15f, armour.FlatDamageReduction);
            ((NpcData)npc.runtimeClone).isBatched = false;
            ContractEvent.Trigger(ContractEventTypes.OnContract, null, "smith");
            Assert.Equal(10f, armour.FlatDamageReduction);
        }
    
        [Fact]
        public void A_hero_level_gained_in_the_dungeon_rolls_its_upgrade_stats_for_the_level_up_notice()
        {
            var config = ScriptableObject.CreateInstance<EXPConfigSO>();
            // maxXP 100 with a linear progression curve and 10 levels gives 10 XP per level.
            Set(config, "maxXP", 100L);
            Set(config, "maxLevel", 10);
            Set(config, "progressionCurve", AnimationCurve.Linear(0, 0, 1, 1));
            var stats = ScriptableObject.CreateInstance<HeroStatsData>();
            Set(stats, "configSO", config);
            Set(stats, "levelUpgradeStats", new List<LevelUpgradeStats>());
            inventory.AddInitialDataObject(stats);
            var player = ScriptableObject.CreateInstance<PlayerData>();
            player.heroStatsDatas = new List<HeroStatsData> { stats };
            inventory.AddInitialDataObject(player);
            var loot = ScriptableObject.CreateInstance<HeroStatLootSO>();
            loot.statLootConfigs = new List<HeroStatLootConfig> { new HeroStatLootConfig(HeroType.Yuri) };
            // A single weighted Add 5 attack result makes the roll predictable.
            loot.statLootConfigs[0].statResults.Add(new HeroStatLootResult(HeroStat.ATTACK_POWER_DEF_ID, OperatorType.Add, 5)
                { weightList = { new HeroStatLootWeight(true, 1) } });
            Manager<PlayerManager>(m => { Set(m, "data", inventory); Set(m, "playerData", player); });
            Manager<HeroStatLootManager>(m => Set(m, "statLootSO", loot));
            Enter();

            // 10 XP reach level 1 (the curve gives 100 × 0.1).
            MMPersistentSingleton<PlayerManager>.Instance.AddExp(HeroType.Yuri, 10);

            // The rolled stats wait for the level-up notice: closing it applies them (Screens SkillTests).
            Assert.Equal(1, ((HeroStatsData)stats.runtimeClone).CurrentLevel);
            // The level-1 roll holds exactly that +5 result.
            Assert.Equal(5f, Assert.Single(((HeroStatsData)stats.runtimeClone).GetStatsForLevel(1)).value);
        }
    
        [Fact]
        public void Stats_add_then_scale_then_multiply_up_to_their_maximum_and_multipliers_that_cancel_change_nothing()
        {
            var power = Stat<StatDefinition>("Power", 10);
            (power.hasMaxValue, power.maxValue) = (true, 40);
            var stats = new StatsContainer { definitions = { power } }.CreateRuntimeCopy();
            var record = stats.Records["Power"];

            // Adds are summed first, then MultiplyAdd scales, then Multiply: (10 + 5) × 1.5 × 1.2
            // = 27.
            stats.SetModifier("Power", "ring", OperatorType.Add, 5);
            stats.SetModifier("Power", "relic", OperatorType.MultiplyAdd, 0.5f);
            stats.SetModifier("Power", "blessing", OperatorType.Multiply, 0.2f);
            Assert.Equal(27f, record.GetValue(), 3);
            stats.SetModifier("Power", "curse", OperatorType.Multiply, -0.2f);
            // Multiply modifiers are summed before use, so 0.2 and −0.2 give a factor of 1: 15 ×
            // 1.5 = 22.5.
            Assert.Equal(22.5f, record.GetValue(), 3);
            stats.RemoveModifier("Power", "relic", OperatorType.MultiplyAdd);
            Assert.Equal(15f, record.GetValue(), 3);
            stats.SetModifier("Power", "ring", OperatorType.Add, 100);
            // Any total above maxValue is capped, so the result reads 40.
            Assert.Equal(40f, record.GetValue());
        }
    }
}
