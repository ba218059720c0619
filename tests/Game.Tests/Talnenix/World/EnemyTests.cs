/*
 * Tests ordinary enemies and EnemyManager in a test arena. The tests cover damage and death with
 * kill counting, loot and EXP drops, walking through the navigation systems, freezing, armour,
 * slows, contact damage, bursting, the spawn cap and its queue, returning from off screen, and
 * melee weapons. Enemies are built with the Fighter helper and spawned. They are then driven
 * through the manager, through bullets from BulletSpawnManager, or through direct calls and
 * SendMessage for trigger callbacks, with Engine calls advancing time between steps.
 */
using System.Linq;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.World
{
    public class EnemyTests : ArenaTest
    {
        [Fact]
        public void An_enemy_takes_the_managers_damage_and_at_death_leaves_the_table_drops_its_loot_and_EXP_and_goes()
        {
            var slime = Fighter("Slime", health: 30, exp: 8);
            var coin = Engine.NewPrefab("Coin", typeof(PickableHealPack));
            // Attaches one coin to the enemy's loot.
            slime.enemyPrefab.GetComponent<LootActor>().LootItems.Add(new LootItemData { GameObjectToLoot = coin });
            var dungeon = Arena();
            var enemy = Spawn(slime, new Vector2(40, 0));
            var health = enemy.GetComponent<Health>();
            // The manager's max health and the Health component both start at the configured 30.
            Assert.Equal((30f, 30f), (enemy.MaxHealth.Value, health.CurrentHealth));

            // 10 damage leaves 20.
            EnemyManager.Instance.DamageEnemy(new RequestDamageEnemy(enemy.Id, 10, Hero.gameObject), true);
            Assert.Equal(20f, health.CurrentHealth);
            Engine.RunSeconds(0.2f);
            // 25 exceeds the remaining 20, killing the enemy.
            EnemyManager.Instance.DamageEnemy(new RequestDamageEnemy(enemy.Id, 25, Hero.gameObject), true);
            Engine.RunSeconds(0.2f);

            Assert.True(enemy == null);
            Assert.Empty(Enemies());
            Assert.Equal(1, dungeon.KillCount);
            Assert.Single(Drops<PickableHealPack>());
            // A single EXP drop carries the full 8 EXP.
            Assert.Equal(8f, Drops<PickableEXP>().Single().Amount);
        }

        [Fact]
        public void An_enemy_walks_to_the_hero_through_the_navigation_systems_and_stands_while_frozen()
        {
            var bat = Fighter("Bat", speed: 100);
            Arena();
            var enemy = Spawn(bat, new Vector2(300, 0));
            // What its detect decision does on seeing the hero.
            enemy.GetComponent<EnemyActor>().CharacterBrain.Target = Hero.transform;

            Engine.RunSeconds(1);
            var x = enemy.transform.position.x;
            // At 100 per second from x 300, the enemy is about 100 closer after one second. The
            // range allows for start-up.
            Assert.InRange(x, 190f, 215f);
            Assert.Equal(0f, enemy.transform.position.y, 2);
            EnemyManager.Instance.FreezeAllEnemy();
            Engine.RunSeconds(0.5f);
            // While frozen, the enemy holds its position to within 0.1.
            Assert.Equal(x, enemy.transform.position.x, 1);
            EnemyManager.Instance.UnfreezeAllEnemy();
            Engine.RunSeconds(3);
            // Three more seconds cover the remaining distance, and the enemy stops within 5 units
            // of the hero at the origin.
            Assert.InRange(enemy.transform.position.x, 0f, 5f);
        }

        [Fact]
        public void Armour_takes_its_value_off_each_typed_hit_and_leaves_no_less_than_nothing()
        {
            var golem = Fighter("Golem", health: 100, armour: 5);
            Arena();
            var enemy = Spawn(golem, new Vector2(40, 0));
            var health = enemy.GetComponent<Health>();

            Touch(BulletSpawnManager.Instance.Spawn(BulletData(), Vector2.zero, Skill(20), 0), enemy);
            // Armour 5 takes 20 down to 15, so health falls from 100 to 85.
            Assert.Equal(85f, health.CurrentHealth);
            Engine.RunSeconds(0.2f);
            Touch(BulletSpawnManager.Instance.Spawn(BulletData(), Vector2.zero, Skill(3), 0), enemy);
            // 3 minus 5 would be negative; the hit is floored at zero, so health stays at 85.
            Assert.Equal(85f, health.CurrentHealth);
        }

        [Fact]
        public void A_slowing_bullet_hands_its_slow_to_the_enemys_movement_for_its_duration()
        {
            var bat = Fighter("Bat", speed: 80);
            var frost = BulletData();
            // The frost bullet's damage gets a Slow damage type with a 0.25 movement multiplier
            // lasting 1 second.
            var damage = frost.gameplay.damage;
            (damage.AssociatedDamageType, damage.ApplyMovementMultiplier, damage.MovementMultiplier, damage.MovementMultiplierDuration) =
                (ScriptableObject.CreateInstance<DamageType>().With(t => t.name = "Slow"), true, 0.25f, 1);
            Arena();
            var steering = Spawn(bat, new Vector2(40, 0)).GetComponent<EnemyAuthoring>();
            Assert.Equal(80f, steering.EntitySteering.Speed);

            Touch(BulletSpawnManager.Instance.Spawn(frost, Vector2.zero, Skill(5), 0), steering);
            // 80 times 0.25 gives 20, applied to the steering speed at the moment of the hit.
            Assert.Equal(20f, steering.EntitySteering.Speed);
            Engine.RunSeconds(0.8f);
            // At 0.8 seconds the slow is still inside its 1-second duration.
            Assert.Equal(20f, steering.EntitySteering.Speed);
            Engine.RunSeconds(0.3f);
            // By 1.1 seconds the duration has passed, and the base speed of 80 is restored.
            Assert.Equal(80f, steering.EntitySteering.Speed);
        }

        [Fact]
        public void An_enemy_touching_the_hero_deals_its_attack_power()
        {
            var slime = Fighter("Slime");
            var touch = slime.enemyPrefab.AddComponent<EnemyDamageOnTouch>();
            (touch.TargetLayerMask, touch.attackPower) = (1 << PlayerLayer, 12);
            Arena();
            var enemy = Spawn(slime, new Vector2(5, 0));
            var health = Hero.CharacterHealth.CurrentHealth;

            // SendMessage calls the trigger callback directly, so no physics step is needed.
            enemy.SendMessage("OnTriggerStay2D", Hero.GetComponent<Collider2D>());
            Assert.Equal(health - 12, Hero.CharacterHealth.CurrentHealth);
        }

        [Fact]
        public void A_burst_enemy_dies_and_fires_its_bullets_at_the_hero()
        {
            var bomb = Fighter("Bomb", attack: 7);
            var burster = bomb.enemyPrefab.AddComponent<EnemyBurster>();
            (burster.enemyActor, burster.bulletToSpawn, burster.num) = (bomb.enemyPrefab.GetComponent<EnemyActor>(), BulletData(speed: 100, name: "Shard"), 3);
            var brain = burster.enemyActor.enemyBrainPrefab;
            // The Burst state is put at index 0, making it the brain's first state, so the enemy
            // bursts as soon as it is spawned.
            brain.States.Insert(0, new MoreMountains.Tools.AIState { StateName = "Burst", Actions = { brain.gameObject.AddComponent<AIBurst>() } });
            var dungeon = Arena();
            dungeon.SpawnEnemy(bomb.initialGuid, new Vector2(100, 0), 0, false);
            Engine.RunSeconds(0.25f);

            Assert.Empty(Enemies());
            Assert.Equal(1, dungeon.KillCount);
            var shards = Object.FindObjectsOfType<Bullet>().Where(b => b.name.StartsWith("Shard")).ToList();
            Assert.Equal(3, shards.Count);
            // The bomb at x 100 fires its shards leftward toward the hero at speed 100, each
            // carrying its attack of 7 as damage.
            Assert.All(shards, b => Assert.True(b.CurrentVelocity.x < -99 && b.BaseDamage.MaxDamageCaused == 7));
        }

        [Fact]
        public void At_the_enemy_cap_further_spawns_wait_in_the_queue_until_an_enemy_dies()
        {
            var slime = Fighter("Slime");
            var dungeon = Arena();
            // The performance config caps live enemies at 2. It is registered below for the
            // Default platform.
            var performance = Set(ScriptableObject.CreateInstance<DungeonPerformanceConfigSO>(), "enemyMaxSpawnCount", 2);
            Set(TALNENIXConfigManager.Instance.DungeonGlobalConfig, "platformPerformanceConfigs",
                new System.Collections.Generic.List<DungeonGlobalConfigSO.PlatformPerformanceConfig> { new() { Platform = TALNENIX.Common.DungeonPlatformType.Default, PerformanceConfig = performance } });

            // Three spawns 0.15 seconds apart: two fill the cap and the third waits in the queue.
            for (int i = 0; i < 3; i++)
            {
                dungeon.SpawnEnemy(slime.initialGuid, new Vector2(50 * i, 100), 0, false);
                Engine.RunSeconds(0.15f);
            }
            // The spawn status reads as two active, one queued, and a cap of two.
            Assert.Equal((2, 1, 2), EnemyManager.Instance.GetSpawnStatus());

            // The death frees a slot, and the queued slime takes it.
            Enemies()[0].Death(new RequestDeathEnemy(Enemies()[0].Id));
            Engine.RunSeconds(0.15f);
            Assert.Equal((2, 0, 2), EnemyManager.Instance.GetSpawnStatus());

            dungeon.SpawnEnemy(slime.initialGuid, new Vector2(0, 150), 0, false);
            dungeon.SpawnEnemy(slime.initialGuid, new Vector2(50, 150), 0, false);
            // Two more spawns queue. One death lets one of them in and leaves the other waiting.
            Enemies()[0].Death(new RequestDeathEnemy(Enemies()[0].Id));
            Engine.RunSeconds(0.15f);
            Assert.Equal((2, 1, 2), EnemyManager.Instance.GetSpawnStatus());
        }

        [Fact]
        public void An_enemy_left_off_screen_for_its_threshold_comes_back_at_its_offset_from_the_hero()
        {
            var slime = Fighter("Slime");
            Arena();
            var enemy = Spawn(slime, new Vector2(100, 50));
            Engine.RunSeconds(0.2f);

            // Moving the hero and camera to x 2000 leaves the enemy off screen.
            Hero.transform.position = camera.transform.position = new Vector3(2000, 0);
            Engine.RunSeconds(2.5f);
            // After 2.5 seconds the enemy has not moved, so its off-screen threshold has not yet
            // been reached.
            Assert.Equal(100f, enemy.transform.position.x, 1);
            Engine.RunSeconds(1);
            // Once the threshold has passed, the enemy is placed at its offset of (100, 50) from
            // the hero, giving (2100, 50).
            Assert.Equal(new Vector3(2100, 50), enemy.transform.position);
        }

        [Fact]
        public void An_enemys_melee_weapon_opens_its_hit_area_when_used_and_hits_at_its_owners_attack_power()
        {
            var orc = Fighter("Orc", attack: 15);
            var blade = Engine.NewPrefab("Blade", typeof(BoxCollider2D), typeof(FireballMeleeWeapon)).GetComponent<FireballMeleeWeapon>();
            blade.transform.SetParent(orc.enemyPrefab.transform);
            (blade.col, blade.meleeDamageOnTouch) = (blade.GetComponent<Collider2D>(), blade.gameObject.AddComponent<MeleeDamageOnTouch>());
            blade.meleeDamageOnTouch.TargetLayerMask = 1 << PlayerLayer;
            Arena();
            var weapon = Spawn(orc, new Vector2(10, 0)).GetComponentInChildren<FireballMeleeWeapon>();
            var health = Hero.CharacterHealth.CurrentHealth;

            // As the enemy's weapon ability equips it and its brain's attack presses it.
            weapon.SetOwner(weapon.GetComponentInParent<EnemyActor>(), null);
            weapon.Initialization();
            // After setup the hit area starts closed.
            Assert.False(weapon.col.enabled);
            weapon.WeaponInputStart();
            Engine.Run(2);
            // Pressing the weapon opens the hit area within two frames.
            Assert.True(weapon.col.enabled);
            weapon.SendMessage("OnTriggerEnter2D", Hero.GetComponent<Collider2D>());
            // The hit deals the owning orc's attack power of 15.
            Assert.Equal(health - 15, Hero.CharacterHealth.CurrentHealth);
        }
    }
}
