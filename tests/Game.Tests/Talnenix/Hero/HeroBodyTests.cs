/*
 * Drives a hero that the shared hero fixture builds and enters into a dungeon, then acts on it
 * through stick input, its health component, relics, curses, shines, gold fish and enhances. The
 * engine is stepped by seconds, and the tests check position, states, health and effects. Some
 * tests change the hero prefab or its data before Enter, so those changes are in place when the
 * hero is entered. Others act on the live hero after Enter. Plain objects with a 2D controller are
 * used as things for the hero's pushing to move.
 */
using System.Linq;
using TALNENIX.Manager;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.Hero
{
    /// <summary>The hero's body: movement, health, death and revival.</summary>
    public class HeroBodyTests : HeroTest
    {
        [Fact]
        public void The_stick_walks_the_hero_at_its_speed_until_the_level_bounds_hold_it()
        {
            Enter(setup: _ =>
            {
                // The bounds are made in the setup callback and handed to the level manager found
                // in the scene, inactive objects included.
                var bounds = new GameObject("Bounds").AddComponent<LevelBoundsComponent>();
                var box = bounds.gameObject.AddComponent<BoxCollider2D>();
                // A 20 × 20 box on an object at the origin spans -10 to 10, so the hero stops at x
                // = 10.
                box.size = new Vector2(20, 20);
                Set(bounds, "_levelBounds2D", box);
                Set(Object.FindObjectOfType<DungeonLevelManager>(true), "_levelBoundsComponent", bounds);
            });

            input.SetPrimaryMovement(Vector2.right);
            Engine.RunSeconds(1);
            // After one second of full right stick the hero is about 6 units along, which puts the
            // walking speed near 6 per second.
            Assert.InRange(Hero.transform.position.x, 5.8f, 6.1f);
            Assert.Equal(CharacterStates.MovementStates.Walking, Hero.MovementState.CurrentState);
            Engine.RunSeconds(1);
            // Another second would carry the hero to about 12, but the bounds hold it at exactly
            // 10.
            Assert.Equal(10f, Hero.transform.position.x);
            input.SetPrimaryMovement(Vector2.zero);
            // Two steps after the stick is released, the movement state must be back to Idle.
            Engine.Step();
            Engine.Step();
            Assert.Equal(CharacterStates.MovementStates.Idle, Hero.MovementState.CurrentState);
        }
    
        [Fact]
        public void Hits_less_armour_and_heals_times_recovery_move_the_health_and_a_death_shine_revives_once_pushing_things_away()
        {
            // Adding 0.5 to the recovery rate bonus makes each heal worth 1.5 times its amount.
            heroSO.customStats.Add(new TALNENIX.Model.HeroCustomStat
                { targetStatId = TALNENIX.Common.Constant.HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID, operation = TALNENIX.Common.OperatorType.Add, value = 0.5f });
            var dungeon = Enter();
            var health = Hero.CharacterHealth;
            // The crate sits 30 units out on x; the push at revival must still reach it and move
            // it past 31.
            var crate = new GameObject("Crate", typeof(CircleCollider2D)).AddComponent<TopDownController2D>();
            crate.transform.position = new Vector3(30, 0);
            var shine = ScriptableObject.CreateInstance<TALNENIX.Model.AdventureModeCurse>();
            shine.type = TALNENIX.Common.CurseType.CurseOfDeath;
            shine.AddShineToHero(0);

            // Health starts at 100, and the hit of 30 loses 10 to armour, leaving 80.
            health.Damage(30, null, 0, 0, Vector3.zero);
            Assert.Equal(80f, health.CurrentHealth);
            // A heal of 10 times 1.5 gives 15, for 95; the next heal of 15 stops at the maximum of
            // 100.
            health.ReceiveHealth(10, null);
            Assert.Equal(95f, health.CurrentHealth);
            health.ReceiveHealth(10, null);
            Assert.Equal(100f, health.CurrentHealth);

            // This hit is far past the remaining health and triggers the death shine. A tenth of a
            // second later the hero is back at full health, in the normal condition, and the
            // dungeon keeps playing.
            health.Damage(200, null, 0, 0, Vector3.zero);
            Engine.RunSeconds(0.1f);
            Assert.Equal(100f, health.CurrentHealth);
            Assert.Equal(CharacterStates.CharacterConditions.Normal, Hero.ConditionState.CurrentState);
            Assert.True(crate.transform.position.x > 31);
            Assert.True(dungeon.IsPlaying);

            // The shine revives only once, so the second deadly hit ends the run with the failed
            // stage result.
            health.Damage(200, null, 0, 0, Vector3.zero);
            Assert.Equal(0f, health.CurrentHealth);
            Assert.True(Result().FailedTitle.activeSelf);
        }
    
        [Fact]
        public void The_gold_fish_button_spends_a_fish_for_twenty_seconds_of_speed_immunity_pushing_and_a_wide_magnet()
        {
            // The counter starts at 4; the checks read its runtime clone, not the asset.
            var fish = ScriptableObject.CreateInstance<TALNENIX.Model.CounterVariable>();
            Set(fish, "value", 4);
            inventory.AddInitialDataObject(fish);
            var power = prefab.AddComponent<TALNENIX.World.GoldFishPower>();
            (power.dataLibrary, power.goldFishCount) = (inventory, fish);
            // Only the enemy layer's bit is set, so the crate is put on that layer to be pushed.
            prefab.GetComponent<TALNENIX.World.EnemyPusher>().targetLayerMask = 1 << EnemyLayer;
            prefab.GetComponent<TALNENIX.World.HeroActor>().goldFishPower = power;
            Enter();
            var crate = new GameObject("Crate", typeof(CircleCollider2D)).AddComponent<TopDownController2D>();
            crate.gameObject.layer = EnemyLayer;
            crate.transform.position = new Vector3(20, 0);
            var movement = Hero.FindAbility<CharacterMovement>();

            // One second after use, all effects must be on together: one fish spent, speed ×1.5,
            // magnet range 50, the crate pushed past 25, and a hit of 50 ignored.
            input.TriggerGoldFishPower();
            Engine.RunSeconds(1);
            Assert.Equal(3, ((TALNENIX.Model.CounterVariable)fish.runtimeClone).Value);
            Assert.Equal(1.5f, movement.MovementSpeedMultiplier);
            Assert.Equal(50f, Hero.magneticEnabler.MagneticRange);
            Assert.True(crate.transform.position.x > 25);
            Hero.CharacterHealth.Damage(50, null, 0, 0, Vector3.zero);
            Assert.Equal(100f, Hero.CharacterHealth.CurrentHealth);

            // 19.1 more seconds make 20.1 in all, just past the twenty seconds, so the speed, the
            // magnet range of 5 and damage immunity are back to normal.
            Engine.RunSeconds(19.1f);
            Assert.Equal(1f, movement.MovementSpeedMultiplier);
            Assert.Equal(5f, Hero.magneticEnabler.MagneticRange);
            Assert.False(Hero.CharacterHealth.ImmuneToDamage);
            // Three uses a dungeon: the fourth fish stays.
            for (int i = 0; i < 3; i++) input.TriggerGoldFishPower();
            Assert.Equal(1, ((TALNENIX.Model.CounterVariable)fish.runtimeClone).Value);
        }
    
        [Fact]
        public void Relics_curses_and_shines_given_to_the_hero_act_on_its_stats_hits_heals_and_casting_once_it_is_enabled_again()
        {
            // A Cleric skill with the casting action is given, so silence has something to stop.
            heroSO.defaultSkills.Add(SkillData<TALNENIX.World.HeroSkill>(TALNENIX.Common.HeroSkillType.Cleric, action: TALNENIX.Model.SkillActionType.Casting));
            var bat = Enemy("Bat");
            Enter();
            // A bat is spawned far off at x = 50; afterwards no Bullet may exist.
            Spawn(bat, new Vector2(50, 0));
            var relic = ScriptableObject.CreateInstance<TALNENIX.Model.AdventureModeRelic>();
            relic.type = TALNENIX.Common.RelicType.Diamond;
            relic.AddRelicToHero(0);
            var key = ScriptableObject.CreateInstance<TALNENIX.Model.AdventureModeRelic>();
            key.type = TALNENIX.Common.RelicType.GoldenKey;
            key.AddRelicToHero(0);
            foreach (var type in new[] { TALNENIX.Common.CurseType.CurseOfDeath, TALNENIX.Common.CurseType.CurseOfPlague, TALNENIX.Common.CurseType.CurseOfSilence, TALNENIX.Common.CurseType.CurseOfRust })
            {
                var curse = ScriptableObject.CreateInstance<TALNENIX.Model.AdventureModeCurse>();
                curse.type = type;
                // Rust is given as a shine and the other three as curses.
                if (type == TALNENIX.Common.CurseType.CurseOfRust) curse.AddShineToHero(0);
                else curse.AddCurseToHero(0);
            }
            // Turning the hero off and on again is what makes it take up the relics, curses and
            // shines given above.
            Hero.gameObject.SetActive(false);
            Hero.gameObject.SetActive(true);
            Engine.RunSeconds(2);

            // Armour 10 + 10 × (0.1 diamond + 0.5 steel shine), the golden key adding none; hits doubled by death; no healing under plague.
            Assert.Equal(16f, Hero.GetComponent<DamageResistance>().FlatDamageReduction);
            Hero.CharacterHealth.Damage(30, null, 0, 0, Vector3.zero);
            // 30 less 16 armour is 14, doubled to 28, so 100 drops to 72.
            Assert.Equal(72f, Hero.CharacterHealth.CurrentHealth);
            Hero.CharacterHealth.ReceiveHealth(10, null);
            // The heal of 10 leaves health at 72.
            Assert.Equal(72f, Hero.CharacterHealth.CurrentHealth);
            // Silence keeps the casting skill stopped.
            Assert.Equal(TALNENIX.World.SkillStates.Stop, Hero.skillHandler.equippedSkills.Single().skillState.Value);
            Assert.Empty(Object.FindObjectsOfType<TALNENIX.World.Bullet>());
        }
    
        [Fact]
        public void A_magnet_enhance_widens_the_magnet_and_the_right_stick_turns_the_aim_arrow_and_fades_it_in_and_out()
        {
            heroSO.defaultSkills.Add(SkillData<TALNENIX.World.HeroSkill>(TALNENIX.Common.HeroSkillType.Archer));
            var arrow = new GameObject("Aim", typeof(SpriteRenderer));
            arrow.transform.SetParent(prefab.transform, false);
            // The indicator sits on a child of the prefab and is wired to the actor before Enter,
            // so the entered hero has one.
            var indicator = arrow.AddComponent<TALNENIX.World.HeroAimIndicator>();
            prefab.GetComponent<TALNENIX.World.HeroActor>().aimIndicator = indicator;
            Enter();
            var enhance = ScriptableObject.CreateInstance<TALNENIX.Model.InstanceEnhanceData>();
            (enhance.Id, enhance.Type, enhance.TargetStatId, enhance.Operation, enhance.Value) =
                ("magnet", TALNENIX.Model.InstanceEnhanceType.StatUpgrade, TALNENIX.Common.Constant.HeroStat.MAGNETIC_DISTANCE_DEF_ID, TALNENIX.Common.OperatorType.Add, 3);
            new GameObject("Enhances").AddComponent<InstanceEnhanceManager>().ApplyInstanceEnhance(enhance);
            // Adding 3 to the base range of 5 gives 8.
            Assert.Equal(8f, Hero.magneticEnabler.MagneticRange);

            // The scene's player input sends the right stick to the input manager.
            var aim = new UnityEngine.InputSystem.InputAction("Aim", "<Gamepad>/rightStick");
            // Both performed and canceled go to the same handler, so releasing the stick also
            // reaches the input manager.
            aim.performed += input.OnAimDirection;
            aim.canceled += input.OnAimDirection;
            aim.Enable();
            var pad = UnityEngine.InputSystem.InputSystem.AddDevice<UnityEngine.InputSystem.Gamepad>();
            var sprite = Hero.GetComponentInChildren<SpriteRenderer>();
            // The arrow's sprite starts fully transparent.
            Assert.Equal(0f, sprite.color.a);
            UnityEngine.InputSystem.LowLevel.InputState.Change(pad.rightStick, new Vector2(-1, 0));
            Engine.RunSeconds(1);
            // The stick at (-1, 0) turns the arrow to 90° about z within the second and fades it
            // in.
            Assert.Equal(90f, Hero.aimIndicator.transform.eulerAngles.z, 3);
            Assert.InRange(sprite.color.a, 0.99f, 1f);
            UnityEngine.InputSystem.LowLevel.InputState.Change(pad.rightStick, Vector2.zero);
            Engine.RunSeconds(1);
            Assert.InRange(sprite.color.a, 0f, 0.01f);
            // Releasing the stick fades the arrow out but leaves it at the last angle.
            Assert.Equal(90f, Hero.aimIndicator.transform.eulerAngles.z, 3);
        }
    }
}
