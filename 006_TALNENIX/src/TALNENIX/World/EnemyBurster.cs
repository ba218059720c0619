/*
 * Turns an enemy into a burst of bullets aimed at the hero, either on demand through Burst or when
 * the enemy's health reports death. OnEnable subscribes OnBurst to the OnDeath event and OnDisable
 * removes it. OnBurst then kills the actor and spawns num bullets.
 */
using TALNENIX.Model;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using TALNENIX.Manager;
using UnityEngine;
using EnemyActor = TALNENIX.World.EnemyActor;

namespace TALNENIX.World
{
    public class EnemyBurster : MonoBehaviour
    {
        public EnemyActor enemyActor;
        public BulletSO bulletToSpawn;
        public int num = 1;
        public int spread;
        public virtual void Burst()
        {
            OnBurst();
        }

        /// <summary>
        /// Called both by Burst and by the death event; it leaves the death event first, so the
        /// death that Kill causes here does not burst a second time.
        /// </summary>
        protected virtual void OnBurst()
        {
            if (enemyActor)
            {
                enemyActor.CharacterHealth.OnDeath -= OnBurst;
                enemyActor.Kill();
                for (var i = 0; i < num; i++)
                    SpawnBullet();
            }
        }

        protected virtual void SpawnBullet()
        {
            var bullet = MMSingleton<BulletSpawnManager>.Instance.Spawn(
                bulletToSpawn, transform.position, true);
            bullet.BaseDamageAmount = enemyActor.AttackPower;
            bullet.CriticalRate = 0f;
            bullet.CriticalRateMultiplier = 0f;
            bullet.ApplyDamage();

            Vector2 direction = (MMSingleton<HeroManager>.Instance.Hero.transform.position - transform.position)
                .normalized;
            // Random.Range with ints excludes the upper bound, so spread 10 turns the aim by -10
            // to 9, and spread 0 keeps the bullet aimed straight at the hero.
            direction = direction.MMRotate(UnityEngine.Random.Range(-spread, spread));
            bullet.SetOwner(enemyActor);
            bullet.SetDirection(direction, true);
        }

        protected void OnEnable()
        {
            if (enemyActor)
                enemyActor.CharacterHealth.OnDeath += OnBurst;
        }

        protected void OnDisable()
        {
            if (enemyActor)
                enemyActor.CharacterHealth.OnDeath -= OnBurst;
        }
    }
}
