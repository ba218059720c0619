/*
 * Exercises bosses end to end in a test arena. Each test builds boss data with the ArenaTest
 * helpers, spawns it, then drives it through Health damage or direct calls that take the place of
 * its timeline tracks. Between steps the engine clock is advanced before assertions run. The phase
 * test follows intro, pattern and outro clips by reading the PlayableDirector's asset name, and
 * counts OnPhaseChanged emissions. The other tests cover following through the navigation agent, a
 * child gun and weak-spot collider, loot with a drop-rate bonus, and a mini boss's own health bar.
 */
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.TopDownEngine;
using ProjectDawn.Navigation.Hybrid;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.StandIn;
using UnityEngine.Timeline;
using R3;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.Talnenix.World
{
    public class BossTests : ArenaTest
    {
        [Fact]
        public void A_boss_plays_its_phase_intro_then_its_patterns_changes_phase_at_half_health_and_goes_after_its_outro()
        {
            // Two phases split the boss's health at 50. Slam runs from 50 to 100, and Rage runs
            // below 50 and carries the outro flag, so a kill during Rage should play Outro rather
            // than remove the boss at once.
            var ogre = Boss(Phase(50, 100, "Slam"), Phase(0, 50, "Rage", outro: true));
            Arena();
            var boss = Spawn(ogre, new Vector2(0, 100));
            var director = boss.GetComponent<PlayableDirector>();
            // Yields the playing clip's name, or null while the director is stopped, so each
            // assertion checks both that a clip runs and which one it is.
            string Playing() => director.state == PlayState.Playing ? director.playableAsset.name : null;
            var phases = 0;
            // Counts phase changes. The phase entered at spawn is not counted, since the count is
            // exactly 1 after the first switch.
            boss.GetComponent<BossPhaseHandler>().OnPhaseChanged.Subscribe(_ => phases++);

            // The intro clip carries its phase's name with an Intro prefix and is already playing
            // at spawn, before any engine step.
            Assert.Equal("IntroSlam", Playing());
            // Half a second outlasts the intro, which is why the pattern clip is playing
            // afterwards.
            Engine.RunSeconds(0.5f);
            Assert.Equal("Slam", Playing());

            // Default boss health is 100, as the weak-spot test shows, so 60 damage leaves 40.
            // That is under the 50 boundary, so after one step the Rage phase and its intro are
            // expected.
            boss.GetComponent<Health>().Damage(60, Hero.gameObject, 0, 0, Vector3.zero);
            Engine.Step();
            Assert.Equal("IntroRage", Playing());
            Assert.Equal(1, phases);
            // 0.6 seconds outlasts the Rage intro.
            Engine.RunSeconds(0.6f);
            Assert.Equal("Rage", Playing());

            Engine.RunSeconds(0.2f);
            // A second 60 damage exceeds the remaining 40 and kills the boss in the phase marked
            // with an outro.
            boss.GetComponent<Health>().Damage(60, Hero.gameObject, 0, 0, Vector3.zero);
            Engine.Step();
            Assert.Equal("Outro", Playing());
            // The boss leaves the enemy list as soon as it dies, but its object stays alive while
            // the outro plays.
            Assert.Empty(Enemies());
            Assert.True(boss != null);
            // A positioning clip's interrupt does not cut the outro short.
            boss.GetComponent<BossActor>().InterruptPattern();
            // Once the outro ends the object is destroyed, and Unity's overloaded equality makes a
            // destroyed object compare equal to null.
            Engine.RunSeconds(0.6f);
            Assert.True(boss == null);
        }

        [Fact]
        public void A_boss_following_the_hero_walks_to_it_through_its_navigation_agent()
        {
            var ogre = Boss();
            ogre.movementSpeedValue = 50;
            Arena();
            var boss = Spawn(ogre, new Vector2(200, 0)).GetComponent<BossActor>();

            // As the follow track asks each frame while its clip plays.
            for (int i = 0; i < 60; i++)
            {
                // Called before every one of 60 steps, so the agent keeps heading for the hero as
                // it would while a follow clip runs.
                boss.Following(1, AnimationFollowingType.BOTH, Vector3.zero, 20, true);
                Engine.Step();
            }
            // From x 200 toward the hero, the boss should cover roughly 35 to 60 units in 60
            // steps; the wide range absorbs step timing.
            Assert.InRange(boss.transform.position.x, 140f, 165f);
            // A negative x scale means the model has been flipped, matching movement toward
            // smaller x.
            Assert.True(boss.CharacterModel.transform.localScale.x < 0);
        }

        [Fact]
        public void A_bosss_gun_fires_at_its_attack_power_and_its_weak_spot_passes_hits_to_the_boss()
        {
            var ogre = Boss();
            // Parenting the gun to the enemy prefab puts a copy on every boss spawned from it.
            var gun = Engine.NewPrefab("Gun", typeof(BossWeapon)).GetComponent<BossWeapon>();
            gun.transform.SetParent(ogre.enemyPrefab.transform);
            var fireball = BulletData(speed: 200, name: "Fireball");
            // The fireball damages only objects on the player layer.
            fireball.bulletPrefab.GetComponent<BulletDamageOnTouch>().TargetLayerMask = 1 << PlayerLayer;
            gun.targetWeapon = gun.GetComponent<FireballWeapon>();
            // One shot per use, one spawn origin, and one sequence that fires the fireball from
            // origin 0.
            gun.targetWeapon.weaponData = ScriptableObject.CreateInstance<WeaponData>().With(w =>
            {
                (w.shotsCount, w.cooldown, w.spawnOrigins) = (1, 1, new() { new BulletSpawnOrigin() });
                w.sequences = new[] { new RequestWeaponShotSequence { bulletOriginColletion = new[] { new BulletOriginSet { bullet = fireball, originID = 0 } } } };
            });
            // The weak spot sits on the enemy layer, so the hero's bullets can strike it.
            var weak = Engine.NewPrefab("Weak", typeof(CircleCollider2D), typeof(BossHitCollider)).GetComponent<BossHitCollider>();
            weak.gameObject.layer = EnemyLayer;
            weak.transform.SetParent(ogre.enemyPrefab.transform);
            Arena();
            var boss = Spawn(ogre, new Vector2(-100, 0));

            // As the attack track's clip fires the gun once.
            boss.GetComponentInChildren<BossWeapon>().OnSingleShoot();
            // Two frames give the gun time to spawn and launch its bullet.
            Engine.Run(2);
            var shot = Object.FindObjectsOfType<Bullet>().Single(b => b.name.StartsWith("Fireball"));
            // The 10 damage comes from the boss's attack power, because no skill is given. The
            // speed of 200 points along positive x from the boss at x -100.
            Assert.Equal((10f, 200f), (shot.BaseDamage.MaxDamageCaused, shot.CurrentVelocity.x));
            var health = Hero.CharacterHealth.CurrentHealth;
            Touch(shot, Hero);
            Assert.Equal(health - 10, Hero.CharacterHealth.CurrentHealth);

            // A 20-damage skill bullet striking the weak-spot collider lowers the boss's own
            // Health from 100 to 80.
            Touch(BulletSpawnManager.Instance.Spawn(BulletData(), Vector2.zero, Skill(20), 0), boss.GetComponentInChildren<BossHitCollider>());
            Assert.Equal(80f, boss.GetComponent<Health>().CurrentHealth);
        }

        [Fact]
        public void A_killed_boss_drops_its_loot_with_its_drop_rate_bonus()
        {
            var ogre = Boss();
            // The assertion of 10 coins from 10 rolls on a 0.5-rate table relies on this bonus
            // making each roll succeed.
            ogre.dropRateBonus = 1;
            var table = new TALNENIX.Loot.DungeonLootTable { DropRate = 0.5f, ObjectsToLoot = new() { new TALNENIX.Loot.DungeonLoot { Loot = Engine.NewPrefab("Coin", typeof(PickableStackableDrop)), Weight = 1 } } };
            ogre.enemyPrefab.GetComponent<TALNENIX.Loot.LootActor>().LootItems.Add(new TALNENIX.Loot.LootItemData
            {
                Type = TALNENIX.Loot.LootItemData.ItemType.LootTable, Quantity = 10,
                LootTable = ScriptableObject.CreateInstance<TALNENIX.Loot.DungeonLootTableSetting>().With(t => t.LootTables.Add(table)),
            });
            Arena();
            var boss = Spawn(ogre, new Vector2(0, 100));

            // 200 damage is well over the boss's 100 health.
            boss.GetComponent<Health>().Damage(200, Hero.gameObject, 0, 0, Vector3.zero);
            Engine.RunSeconds(0.2f);
            // Amounts are summed because coin drops may stack into fewer objects.
            Assert.Equal(10f, Drops<PickableStackableDrop>().Where(d => d.name.StartsWith("Coin")).Sum(d => d.Amount));
        }

        [Fact]
        public void A_mini_boss_shows_its_health_on_its_own_bar_and_hides_it_at_death()
        {
            var troll = Boss<MiniBossData>();
            var bar = Engine.NewPrefab("Bar", typeof(SpriteRenderer), typeof(global::UI.SpriteProgressBar)).GetComponent<global::UI.SpriteProgressBar>();
            (bar.foregroundSprite, bar.maximumWidth, bar.container) = (bar.GetComponent<SpriteRenderer>(), 10, bar.gameObject);
            bar.transform.SetParent(troll.enemyPrefab.transform);
            troll.enemyPrefab.GetComponent<MiniBossActor>().healthBar = bar;
            var dungeon = Arena();
            var boss = Spawn(troll, new Vector2(0, 100));
            var shown = boss.GetComponentInChildren<global::UI.SpriteProgressBar>();
            // At full health the bar is at its full width of 10.
            Assert.Equal(10f, shown.foregroundSprite.size.x);

            boss.GetComponent<Health>().Damage(40, Hero.gameObject, 0, 0, Vector3.zero);
            // 40 of 100 health lost leaves 60 percent, so the width is 6. It updates within the
            // damage call, without an engine step.
            Assert.Equal(6f, shown.foregroundSprite.size.x, 3);
            Engine.RunSeconds(0.2f);
            // The remaining 60 health is removed, killing the mini boss.
            boss.GetComponent<Health>().Damage(60, Hero.gameObject, 0, 0, Vector3.zero);
            Engine.Step();
            // At death the bar is hidden and the dungeon counts the kill.
            Assert.False(shown.gameObject.activeSelf);
            Assert.Equal(1, dungeon.KillCount);
        }
    }
}
