// Stand-in for MoreMountains.Feedbacks' MMMiniObjectPooler and MMMiniObjectPool: a pool object holding
// inactive copies of a prefab; GetPooledGameObject hands out an inactive one, or a new one when the
// pool may expand.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    public partial class MMMiniObjectPool : MonoBehaviour
    {
        public List<GameObject> PooledGameObjects = new List<GameObject>();
    }

    public partial class MMMiniObjectPooler : MonoBehaviour
    {
        public GameObject GameObjectToPool;
        public int PoolSize = 20;
        public bool PoolCanExpand = true;
        public bool MutualizeWaitingPools;

        [System.NonSerialized] MMMiniObjectPool _objectPool;

        /// <summary>Creates the pool object under this pooler and fills it with PoolSize inactive copies.</summary>
        public virtual void FillObjectPool()
        {
            if (GameObjectToPool == null) return;
            if (_objectPool == null)
            {
                var holder = new GameObject("[MiniObjectPool] " + GameObjectToPool.name);
                holder.transform.SetParent(transform);
                _objectPool = holder.AddComponent<MMMiniObjectPool>();
            }
            while (_objectPool.PooledGameObjects.Count < PoolSize) AddOneObjectToThePool();
        }

        protected virtual GameObject AddOneObjectToThePool()
        {
            var copy = Instantiate(GameObjectToPool, _objectPool.transform);
            copy.SetActive(false);
            copy.name = GameObjectToPool.name + "-" + _objectPool.PooledGameObjects.Count;
            _objectPool.PooledGameObjects.Add(copy);
            return copy;
        }

        /// <summary>An inactive pooled object, a new one if the pool may expand, or null.</summary>
        public virtual GameObject GetPooledGameObject()
        {
            if (_objectPool == null) FillObjectPool();
            if (_objectPool == null) return null;
            foreach (var go in _objectPool.PooledGameObjects)
                if (go != null && !go.activeInHierarchy) return go;
            return PoolCanExpand ? AddOneObjectToThePool() : null;
        }
    }
}
