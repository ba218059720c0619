using System;
using System.Collections.Generic;
using TALNENIX.World;
using Dradaria;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Pool of inactive Bullet copies for one prefab. A bullet counts as free whenever its
    /// GameObject is inactive in the hierarchy, so returning one to the pool only means
    /// deactivating it.
    /// </summary>
    public class BulletObjectPooler : MonoBehaviour
    {
        public int poolSize = 50;
        public int maxPoolSize = 200;

        public Bullet bulletToPool;

        protected List<Bullet> _pool;

        /// <summary>
        /// Initializes the pool, creating multiple objects at start
        /// </summary>
        public void FillObjectPool()
        {
            // Replaces any earlier list without destroying its bullets, so calling this twice
            // leaves the old copies orphaned under this transform.
            _pool = new List<Bullet>();
            for (var i = 0; i < poolSize; i++)
            {
                AddOneObjectToThePool();
            }
        }

        /// <summary>
        /// Gets the first object in the pool that's available for reuse, if one is found
        /// </summary>
        /// <returns>A pooled bullet, or null if the pool is at its maximum size</returns>
        public Bullet GetPooledObject()
        {
            for (var i = 0; i < _pool.Count; i++)
            {
                // Pooled bullets destroyed elsewhere (for example on a scene unload) are dropped
                // here; the index steps back so the element shifted into slot i is still checked.
                if (_pool[i] == null)
                {
                    _pool.RemoveAt(i);
                    i--;
                    continue;
                }
                
                if (!_pool[i].gameObject.activeInHierarchy)
                {
                    return _pool[i];
                }
            }

            // if we reach this point, all objects are busy
            // If we haven't reached maximum pool size, we can add more objects
            if (_pool.Count < maxPoolSize)
            {
                // The pool grows one bullet per call past poolSize, up to maxPoolSize. The new
                // bullet is returned still inactive, and the caller activates it.
                return AddOneObjectToThePool();
            }
            else
            {
                // Maximum pool size reached, we can't add more objects
                D.LogWarning($"Bullet pool for {bulletToPool.name} reached maximum size ({maxPoolSize}). Cannot create more bullets.");
                // Callers must handle null; BulletSpawnManager.Spawn does and returns null too.
                return null;
            }
        }

        /// <summary>
        /// Adds one object to the pool, hidden
        /// </summary>
        protected Bullet AddOneObjectToThePool()
        {
            if (!bulletToPool){ return null; }
            // The prefab is deactivated before Instantiate so the copy starts inactive and its
            // Awake/OnEnable do not run until it is spawned. The prefab is reactivated afterwards.
            bulletToPool.gameObject.SetActive(false);

            var bullet = Object.Instantiate(bulletToPool);
            // 새로 생성된 bullet을 pool의 scene으로 설정하여 pool의 null 문제 해결
            SceneManager.MoveGameObjectToScene(bullet.gameObject, this.gameObject.scene);
            
            // The suffix is the list count at creation time. After null entries are removed, names
            // can repeat.
            bullet.name = bulletToPool.name + "-" + _pool.Count;

            bullet.transform.SetParent(this.transform);

            bulletToPool.gameObject.SetActive(true);
            _pool.Add(bullet);
            return bullet;
        }
    }
}
