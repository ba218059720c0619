/*
 * Tests bullets spawned through BulletSpawnManager in a test arena. The tests cover flight time
 * and pooling, damage taken from the skill passed at spawn, and each behaviour switched on in the
 * bullet data: pierce, ricochet, reflect, cluster, explosion, rebounds, screen walls, loot,
 * knockback, damage over time and lasers. A standalone skill emitter is tested as well. Hits are
 * delivered through the Touch helper or by letting bullets fly while Engine calls advance time,
 * and positions and velocities are checked against the speeds, counts and ranges set in the data.
 */
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.TopDownEngine;
using Dradaria.SpriteAnimators;
using R3;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.World
{
    public class BulletTests : ArenaTest
    {
        [Fact]
        public void A_spawned_bullet_flies_its_speed_until_its_lifetime_ends_and_goes_back_to_its_pool()
        {
            Arena();
            // Speed 100 with a lifetime of half a second.
            var data = BulletData(speed: 100, lifeTime: 0.5f);
            var bullet = BulletSpawnManager.Instance.Spawn(data, new Vector2(0, 10));
            bullet.SetDirection(Vector2.up);

            Engine.RunSeconds(0.3f);
            Assert.Equal(0f, bullet.transform.position.x, 3);
            // After 0.3 seconds at 100 per second the bullet has climbed about 30 from its start
            // at y 10, so it sits near 40. The range absorbs step timing.
            Assert.InRange(bullet.transform.position.y, 36f, 44f);
            Assert.True(bullet.IsAlive);

            // The total time of 0.6 seconds passes the 0.5-second lifetime, so the bullet is
            // deactivated.
            Engine.RunSeconds(0.3f);
            Assert.False(bullet.gameObject.activeSelf);
            // The pool hands back the very same instance for the next spawn of this data.
            Assert.Same(bullet, BulletSpawnManager.Instance.Spawn(data, Vector2.zero));
        }

        [Fact]
        public void A_skill_bullet_hits_enemies_for_the_skills_damage_with_its_crit_and_pierces_once()
        {
            var slime = Fighter("Slime", health: 100);
            Arena();
            var first = Spawn(slime, new Vector2(50, 0));
            var second = Spawn(slime, new Vector2(80, 0));
            var data = BulletData();
            // With pierce 1 the bullet survives its first hit and is spent on the second.
            data.behavior.pierce = 1;
            // A crit rate of 1 makes every hit critical, and the multiplier of 2 turns the skill's
            // 10 into 20, so each 100-health slime falls to 80.
            var bullet = BulletSpawnManager.Instance.Spawn(data, new Vector2(50, 0), Skill(10, criticalRate: 1, criticalMultiplier: 2), 0);

            Touch(bullet, first);
            Assert.Equal(80f, first.GetComponent<Health>().CurrentHealth);
            Assert.True(bullet.IsAlive);
            Engine.Step();
            Touch(bullet, second);
            Assert.Equal(80f, second.GetComponent<Health>().CurrentHealth);
            Assert.False(bullet.gameObject.activeSelf);
        }

        [Fact]
        public void A_healing_bullet_gives_the_hero_its_skills_value()
        {
            Arena();
            var data = BulletData(name: "Heal");
            // DestroyImmediate removes the damage component at once, whereas Destroy would leave
            // it until the end of the frame, so only the heal component reacts to the touch.
            Object.DestroyImmediate(data.bulletPrefab.GetComponent<BulletDamageOnTouch>());
            var heal = data.bulletPrefab.gameObject.AddComponent<BulletHealOnTouch>();
            (heal.TargetLayerMask, heal.DamageTakenDamageable) = (1 << PlayerLayer, 1);
            // Starting the hero at 50 leaves room to heal: 50 plus the skill's 15 gives 65.
            Hero.CharacterHealth.SetHealth(50);

            Touch(BulletSpawnManager.Instance.Spawn(data, Vector2.zero, Skill(15), 0), Hero);
            Assert.Equal(65f, Hero.CharacterHealth.CurrentHealth);
        }

        [Fact]
        public void A_ricocheting_bullet_turns_from_the_enemy_it_hit_to_the_next_one()
        {
            var slime = Fighter("Slime");
            Arena();
            var first = Spawn(slime, new Vector2(50, 0));
            // The second slime sits 100 units straight above the first, so a ricochet off the
            // first must turn the bullet upward.
            Spawn(slime, new Vector2(50, 100));
            var data = BulletData(speed: 100);
            data.behavior.ricochet = 1;
            var bullet = BulletSpawnManager.Instance.Spawn(data, new Vector2(50, 0), Skill(1), 0);

            Touch(bullet, first);
            Assert.True(bullet.IsAlive);
            // After the ricochet the velocity points straight up at the bullet's full speed of
            // 100.
            Assert.Equal(100f, bullet.CurrentVelocity.y, 1);
        }

        [Fact]
        public void A_reflecting_bullet_turns_a_bullet_of_another_owner_back_and_makes_it_its_owners()
        {
            Arena();
            var shield = BulletData(name: "Shield");
            (shield.reflect.canReflect, shield.reflect.reflectChance, shield.reflect.reflectSpread) = (true, 1, 0);
            // The shield is spawned with a skill and sits where the shot starts, so they overlap
            // as soon as time runs.
            BulletSpawnManager.Instance.Spawn(shield, new Vector2(0, 100), Skill(1), 0);
            var shot = BulletSpawnManager.Instance.Spawn(BulletData(speed: 100, name: "Shot"), new Vector2(0, 100));
            shot.SetDirection(Vector2.down);

            Engine.RunSeconds(0.05f);
            // A reflect chance of 1 always reflects, and a spread of 0 keeps the new direction
            // exact, so the y velocity flips from -100 to 100.
            Assert.Equal(100f, shot.CurrentVelocity.y, 1);
            // The reflected shot now belongs to the shield's owner, the hero.
            Assert.Same(Hero, shot.GetOwner());
        }

        [Fact]
        public void A_cluster_bullet_breaks_into_its_ring_of_children_at_half_its_damage_when_it_dies()
        {
            Arena();
            var data = BulletData(lifeTime: 0.2f);
            (data.cluster.bullet, data.cluster.bulletCount, data.cluster.angleBetween, data.cluster.distanceFromCenter) = (BulletData(speed: 50, name: "Spark"), 4, 90, 10);
            BulletSpawnManager.Instance.Spawn(data, new Vector2(0, 100), Skill(30), 0);

            // 0.3 seconds outlasts the parent's 0.2-second lifetime, so the cluster has broken.
            Engine.RunSeconds(0.3f);
            var sparks = Object.FindObjectsOfType<Bullet>().Where(b => b.name.StartsWith("Spark")).ToList();
            Assert.Equal(4, sparks.Count);
            // Each spark carries half of the skill's 30.
            Assert.All(sparks, b => Assert.Equal(15f, b.BaseDamage.MaxDamageCaused));
            // Both sides are sorted, so the comparison ignores spawn order. Steps of 90 degrees at
            // speed 50 give the four axis directions.
            Assert.Equal(new[] { (50, 0), (0, 50), (-50, 0), (0, -50) }.OrderBy(v => v),
                sparks.Select(b => ((int)Mathf.Round(b.CurrentVelocity.x), (int)Mathf.Round(b.CurrentVelocity.y))).OrderBy(v => v));
        }

        [Fact]
        public void An_exploding_bullet_hits_every_enemy_in_its_range_and_dies()
        {
            var slime = Fighter("Slime", health: 100);
            Arena();
            var first = Spawn(slime, new Vector2(50, 0));
            var near = Spawn(slime, new Vector2(80, 0));
            var far = Spawn(slime, new Vector2(150, 0));
            var data = BulletData();
            // The explosion reaches 40 units from the hit point.
            data.explosion.explosionRange = 40;
            var bullet = BulletSpawnManager.Instance.Spawn(data, new Vector2(50, 0), Skill(10), 0);

            Touch(bullet, first);
            // The slimes at x 50 and x 80 lie within 40 of the hit at x 50 and take 10 each. The
            // first slime is not hit twice. The slime at x 150 is 100 away and keeps its full
            // health.
            Assert.Equal(new[] { 90f, 90f, 100f }, new[] { first, near, far }.Select(e => e.GetComponent<Health>().CurrentHealth));
            Assert.False(bullet.gameObject.activeSelf);
        }

        [Fact]
        public void A_bullet_rebounds_off_the_screen_edge_as_often_as_it_may()
        {
            Arena();
            var data = BulletData(speed: 300);
            // Only one rebound is allowed.
            data.behavior.rebounds = 1;
            var bullet = BulletSpawnManager.Instance.Spawn(data, new Vector2(500, 0));

            Engine.RunSeconds(0.2f);
            // Within 0.2 seconds at speed 300, the bullet starting at x 500 reaches the right edge
            // and reverses its x velocity.
            Assert.Equal(-300f, bullet.CurrentVelocity.x, 1);
            Engine.RunSeconds(4);
            // With its single rebound spent, the bullet keeps moving left past the opposite edge
            // instead of turning again.
            Assert.Equal(-300f, bullet.CurrentVelocity.x, 1);
            Assert.True(bullet.transform.position.x < -540);
        }

        [Fact]
        public void A_bullet_dies_at_the_screen_wall_and_its_hits_may_drop_loot()
        {
            Arena();
            var data = BulletData(speed: 600);
            var wall = data.bulletPrefab.gameObject.AddComponent<BulletScreenWallContactor>();
            // The contactor needs a reference to the bullet it ends.
            wall.bullet = data.bulletPrefab;
            var loot = data.bulletPrefab.gameObject.AddComponent<BulletLoot>();
            (loot.spawnLootRate, loot.spawnRangeMinMax) = (1, new Vector2(10, 20));
            var table = new TALNENIX.Loot.DungeonLootTable { ObjectsToLoot = new() { new TALNENIX.Loot.DungeonLoot { Loot = Engine.NewPrefab("Coin", typeof(PickableHealPack)), Weight = 1 } } };
            loot.lootTables = ScriptableObject.CreateInstance<TALNENIX.Loot.DungeonLootTableSetting>().With(t => t.LootTables.Add(table));
            var bullet = BulletSpawnManager.Instance.Spawn(data, new Vector2(500, 0));

            // As the bullet's hit event calls it.
            bullet.GetComponent<BulletLoot>().OnBulletHitTarget(bullet);
            Engine.RunSeconds(0.2f);
            // At speed 600 from x 500, the bullet meets the screen wall within 0.2 seconds and is
            // deactivated.
            Assert.False(bullet.gameObject.activeSelf);
            var coin = Drops<PickableHealPack>().Single();
            // The range of 8 to 22 allows a little slack around the 10-to-20 spawn distance.
            Assert.InRange(Vector2.Distance(coin.transform.position, new Vector2(500, 0)), 8f, 22f);
        }

        [Fact]
        public void A_standalone_emitter_fires_its_patterns_volley_for_the_hero_then_reloads()
        {
            Arena();
            var spark = BulletData(speed: 100, name: "Spark");
            // The emitter has no owner set, yet the assertions below expect the hero to own its
            // bullets.
            var emitter = new GameObject("Emitter") { transform = { position = new Vector3(0, 50) } }.AddComponent<SkillEmitter>();
            emitter.SkillData = ScriptableObject.CreateInstance<SkillSO>().With(s =>
            {
                (s.skillPositionType, s.shotsCount, s.spawnOrigins) = (SkillPositionType.BasedOnOwner, 2, new() { new BulletSpawnOrigin() });
                s.sequences = new[] { new RequestWeaponShotSequence { bulletOriginColletion = new[] { new BulletOriginSet { bullet = spark, originID = 0 } } } };
            });

            // As the scene's caller starts it.
            emitter.StartSkill();
            Engine.RunSeconds(0.2f);
            var sparks = Object.FindObjectsOfType<Bullet>().Where(b => b.name.StartsWith("Spark")).ToList();
            // One volley produces exactly two sparks, matching shotsCount.
            Assert.Equal(2, sparks.Count);
            // Each spark moves at 100 along positive x and belongs to the hero.
            Assert.All(sparks, b => Assert.Equal((100f, Hero), (b.CurrentVelocity.x, b.GetOwner())));
            // After its volley the emitter is reloading, and one more second returns it to idle.
            Assert.Equal(SkillStates.Reload, emitter.SkillState.Value);
            Engine.RunSeconds(1);
            Assert.Equal(SkillStates.Idle, emitter.SkillState.Value);
        }

        [Fact]
        public void A_bullets_knockback_pushes_the_enemy_away_and_its_damage_over_time_ticks_its_repeats()
        {
            var slime = Fighter("Slime", health: 100);
            Arena();
            var enemy = Spawn(slime, new Vector2(50, 0));
            var data = BulletData();
            (data.gameplay.knockbackStyle, data.gameplay.knockbackForce) = (DamageOnTouch.KnockbackStyles.AddForce, new Vector2(200, 0));
            (data.gameplay.damageOverTime, data.gameplay.amountOfRepeats) = (true, 3);

            // The 200 x force pushes the slime from x 50 to between 62 and 75 within a second,
            // with y staying at 0. Damage over time with 3 repeats ends at 70 of 100, the skill's
            // 30 in total.
            Touch(BulletSpawnManager.Instance.Spawn(data, new Vector2(40, 0), Skill(30), 0), enemy);
            Engine.RunSeconds(1);
            Assert.InRange(enemy.transform.position.x, 62f, 75f);
            Assert.Equal(0f, enemy.transform.position.y, 2);
            Assert.Equal(70f, enemy.GetComponent<Health>().CurrentHealth);
        }

        [Fact]
        public void A_laser_bullet_beams_to_the_enemy_it_hit_and_reports_its_laser_hits_while_the_beam_is_on_it()
        {
            var slime = Fighter("Slime");
            Arena();
            var enemy = Spawn(slime, new Vector2(30, 0));
            var data = BulletData(name: "Beam");
            // A pierce of 99 keeps the bullet alive while the beam goes on hitting.
            data.behavior.pierce = 99;
            var laser = data.bulletPrefab.gameObject.AddComponent<BulletLaser>();
            // Builds an animated sprite child under the laser for one beam part: start, middle or
            // end.
            SpriteAnimator Part(string name)
            {
                var part = Engine.NewPrefab(name, typeof(SpriteRenderer), typeof(SpriteAnimator)).GetComponent<SpriteAnimator>();
                part.transform.SetParent(laser.transform);
                return part;
            }
            (laser.LaserStart, laser.LaserMiddle, laser.LaserEnd, data.bulletPrefab.laser) = (Part("Start"), Part("Middle"), Part("End"), laser);
            var bullet = BulletSpawnManager.Instance.Spawn(data, Vector2.zero, Skill(1), 0);
            var hits = 0;
            bullet.laser.OnLaserDamage.Subscribe(_ => hits++);
            // The bullet's hit event aims its laser, as the prefab wires it.
            bullet.TargetDamageOnTouch.HitDamageableEvent.AddListener(bullet.laser.SetLaserTarget);

            // The touch raises the hit event, and the listener above turns that into the laser's
            // target.
            Touch(bullet, enemy);
            Engine.RunSeconds(1.5f);
            Assert.True(bullet.laser.LaserMiddle.SpriteRenderer.enabled);
            // The enemy is 30 units from the bullet at the origin, so the middle part stretches to
            // about 30 and the end sits at x 30.
            Assert.InRange(bullet.laser.LaserMiddle.transform.localScale.x, 29f, 30.1f);
            Assert.InRange(bullet.laser.LaserEnd.transform.position.x, 29f, 30.1f);
            Assert.True(hits > 0);
        }
    }
}
