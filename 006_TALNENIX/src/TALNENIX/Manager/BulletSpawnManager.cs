/*
 * Hands out pooled Bullet instances per prefab. FindSimplePooler lazily creates one
 * BulletObjectPooler child for each prefab name, and each Spawn overload pulls an inactive bullet
 * from it, activates and positions it, and revives it. The weapon and skill overloads then attach
 * their owner before calling Initialization. An active-bullet counter goes up in Spawn and goes
 * down only through the static OnBulletDestroyed callback, which Initialization binds to this
 * instance. Initialization runs from InitializeSingleton, from OnEnable, and on a pooler lookup if
 * the instance was not yet flagged.
 */
using Dradaria;
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;
using TALNENIX.Model;
using TALNENIX.World;
using Object = UnityEngine.Object;

namespace TALNENIX.Manager
{
    public class BulletSpawnManager : MMSingleton<BulletSpawnManager>
    {
        /// <summary>
        /// Keyed by the prefab's name, so two prefabs that share a name also share one pooler.
        /// </summary>
        public Dictionary<string, BulletObjectPooler> bulletPoolerMap;
        protected bool _initialized;
        
        private int _activeBulletCount = 0;
        
        /// <summary>
        /// Static and overwritten on each Initialization, so it decrements the counter of whichever
        /// instance initialized last.
        /// </summary>
        public static System.Action OnBulletDestroyed;
        protected override void InitializeSingleton()
        {
            base.InitializeSingleton();
            Initialization();
        }

        private void Initialization()
        {
            // Each call replaces the map with an empty one, so poolers created before an OnEnable
            // are no longer found and the next Spawn for that prefab builds a new pooler object.
            bulletPoolerMap = new Dictionary<string, BulletObjectPooler>();
            _initialized = true;
            
            OnBulletDestroyed = () => _activeBulletCount--;
        }

        protected virtual BulletObjectPooler FindSimplePooler(Bullet bullet, int poolSize = 50)
        {
            if (!_initialized)
            {
                Initialization();
            }

            if (!bullet)
            {
                D.Warn("Bullet Prefab is null");
                return null;
            }
            
            if(bulletPoolerMap.TryGetValue(bullet.name, out var bulletPooler))
            {
                return bulletPooler;
            }
            
            // The pooler is parented to this manager and filled right away with poolSize inactive
            // copies, e.g. 50 instances on the first Spawn of a prefab.
            var obj = new GameObject("[Simple Bullet Pooler] " + bullet.name);
            obj.transform.parent = this.transform;
            
            var pooler = obj.AddComponent<BulletObjectPooler>();
            pooler.bulletToPool = bullet;
            pooler.poolSize = poolSize;
            
            pooler.FillObjectPool();
            bulletPoolerMap.Add(bullet.name, pooler);
            return pooler;
        }

        public Bullet Spawn(BulletSO bullet, Vector2 position, bool initialize = true)
        {
            var pooler = FindSimplePooler(bullet.bulletPrefab);
            if (!pooler){ return null; }
            
            // Null when every pooled bullet is active and the pooler already holds maxPoolSize
            // entries.
            var bulletObject = pooler.GetPooledObject();
            if (bulletObject == null)
            {
                Dradaria.D.Warn($"Failed to get bullet from pool for {bullet.name} - pool limit reached");
                return null;
            }

            // Counted only after a bullet is actually obtained, so a failed spawn leaves the count
            // unchanged.
            _activeBulletCount++;

            bulletObject.gameObject.SetActive(true);
            bulletObject.transform.position = position;
            
            // Revive comes before Initialization, and the initialize flag lets the overloads below
            // attach a weapon or skill before Initialization runs.
            bulletObject.Revive();
            if(initialize) bulletObject.Initialization(bullet);
            
            return bulletObject;
        }

        public Bullet Spawn(BulletSO bullet, Vector2 position, FireballWeapon weapon)
        {
            var bulletObject = Spawn(bullet, position, initialize: false);
            if (bulletObject == null)
            {
                Dradaria.D.Warn($"Failed to spawn bullet for weapon {weapon?.name}");
                return null;
            }
            
            // The weapon must be set before Initialization, which is why the base Spawn is called
            // with initialize set to false.
            bulletObject.SetWeapon(weapon);
            bulletObject.Initialization(bullet);
            
            return bulletObject;
        }
        
        public Bullet Spawn(BulletSO bullet, Vector2 position, HeroSkill skill, int bulletIdx)
        {
            var bulletObject = Spawn(bullet, position, initialize: false);
            if (bulletObject == null)
            {
                Dradaria.D.Warn($"Failed to spawn bullet for skill {skill?.name}");
                return null;
            }
            
            // Idx and the skill are assigned before Initialization for the same reason.
            bulletObject.Idx = bulletIdx;
            bulletObject.SetSkill(skill);
            bulletObject.Initialization(bullet);
            
            return bulletObject;
        }

        protected virtual void OnEnable()
        {
            Initialization();
        }

        #region optimization methods
        /// <summary>
        /// 현재 활성화된 총알의 개수를 반환합니다.
        /// </summary>
        /// <returns>현재 활성화된 총알의 개수</returns>
        public int GetActiveBulletCount()
        {
            return _activeBulletCount;
        }
        
        /// <summary>
        /// 현재 총알 개수가 임계값을 초과했는지 확인합니다.
        /// </summary>
        /// <param name="threshold">임계값 (기본값: 500)</param>
        /// <returns>임계값 초과 여부</returns>
        public bool IsBulletCountCritical(int threshold = 500)
        {
            // The comparison is strictly greater: with the default 500, exactly 500 active bullets
            // returns false, while 501 returns true and logs a warning on every such call.
            if (_activeBulletCount > threshold)
            {
                D.Warn($"Critical bullet count reached: {_activeBulletCount}/{threshold}");
                return true;
            }
            return false;
        }
        #endregion
    }
}
