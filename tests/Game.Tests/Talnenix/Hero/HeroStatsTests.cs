using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Model;
using MoreMountains.TopDownEngine;
using UnityEngine;
using Welnoria.Stats;
using Xunit;
using HeroStat = TALNENIX.Common.Constant.HeroStat;

namespace Game.Tests.Talnenix.Hero
{
    public class HeroStatsTests : HeroTest
    {
        static StatMeta Meta(StatTypes stat, float value, BasicModifierType type = BasicModifierType.Flat) =>
            new StatMeta { Modifiers = { new StatModifierData { TargetStatType = stat, StatType = type, Value = value } } };

        /// <summary>A weapon of the hero library whose normal rarity adds the meta, boosted ×1 at every level.</summary>
        EquipmentData Weapon(StatMeta meta, EquipmentTypeTarget equipped)
        {
            var weapon = ScriptableObject.CreateInstance<EquipmentData>();
            weapon.rarity = RarityType.Normal;
            weapon.targetEquipID = EquipmentTypeTarget.Weapon;
            weapon.currentEquipped = equipped;
            weapon.baseStatMetas.Add(meta);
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
            level1.AddStat(new HeroCustomStat { targetStatId = HeroStat.MOVEMENT_SPEED_DEF_ID, operation = OperatorType.MultiplyAdd, value = 0.5f });
            Set(stats, "levelUpgradeStats", new List<LevelUpgradeStats> { level1 });
            inventory.AddInitialDataObject(stats);
            var npc = ScriptableObject.CreateInstance<NpcData>();
            npc.title = "Smith";
            npc.isBatched = true;
            npc.statMetas.Add(Meta(StatTypes.Armour, 5));
            inventory.AddInitialDataObject(npc);
            Weapon(Meta(StatTypes.Health, 20), EquipmentTypeTarget.Weapon);
            Weapon(Meta(StatTypes.Health, 1000), EquipmentTypeTarget.None);
            var announced = new List<string>();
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
    }
}
