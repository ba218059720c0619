using System.Linq;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.World;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Talnenix.World
{
    public class BulletTests : ArenaTest
    {
        [Fact]
        public void J15_Core28_A_spawned_bullet_flies_its_speed_until_its_lifetime_ends_and_goes_back_to_its_pool()
        {
            Arena();
            var data = BulletData(speed: 100, lifeTime: 0.5f);
            var bullet = BulletSpawnManager.Instance.Spawn(data, new Vector2(0, 10));
            bullet.SetDirection(Vector2.up);

            Engine.RunSeconds(0.3f);
            Assert.Equal(0f, bullet.transform.position.x, 3);
            Assert.InRange(bullet.transform.position.y, 36f, 44f);
            Assert.True(bullet.IsAlive);

            Engine.RunSeconds(0.3f);
            Assert.False(bullet.gameObject.activeSelf);
            Assert.Same(bullet, BulletSpawnManager.Instance.Spawn(data, Vector2.zero));
        }

        [Fact]
        public void J16_A_skill_bullet_hits_enemies_for_the_skills_damage_with_its_crit_and_pierces_once()
        {
            var slime = Fighter("Slime", health: 100);
            Arena();
            var first = Spawn(slime, new Vector2(50, 0));
            var second = Spawn(slime, new Vector2(80, 0));
            var data = BulletData();
            data.behavior.pierce = 1;
            var bullet = BulletSpawnManager.Instance.Spawn(data, new Vector2(50, 0), Skill(10, criticalRate: 1, criticalMultiplier: 2), 0);

            Touch(bullet, first);
            Assert.Equal(80f, first.GetComponent<Health>().CurrentHealth);
            Assert.True(bullet.IsAlive);
            Engine.Step();
            Touch(bullet, second);
            Assert.Equal(80f, second.GetComponent<Health>().CurrentHealth);
            Assert.False(bullet.gameObject.activeSelf);
        }
    }
}
