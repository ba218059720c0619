/*
 * Instantiates or reuses an effect object when played, extending MMF_InstantiateObject. With
 * pooling on, initialization parents the pool under one shared static root and caps its size. On
 * play, an inactive pooled object is reused; otherwise the pool grows while below maxPoolSize, and
 * failing that, the active object with the lowest numeric name suffix is recycled. Without
 * pooling, a fresh copy is placed in the owner's scene.
 */
using System.Linq;
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Feedbacks.TALNENIX.FX
{
    /// <summary>
    /// This feedback will let you instantiate a new gameobject and/or move the source when played (either manually or automatically on developer instantiation)
    /// </summary>
    [FeedbackPath("TALNENIX/FX/Instantiate FX")]
    public class InstantiateFX : MMF_InstantiateObject
    {
        /// <summary>
        /// Shared by every InstantiateFX instance; ResolveSharedPoolRoot creates it on demand.
        /// </summary>
        private static Transform _sharedPoolRoot;
        /// <summary>
        /// Clamps PoolSize at initialization and limits growth during play; for example, a PoolSize
        /// of 150 becomes 100.
        /// </summary>
        [SerializeField]
        private int maxPoolSize = 100; // 최대 풀 크기

        /// <summary>
        /// On init we attach the new object if needed
        /// </summary>
        /// <param name="owner"></param>
        protected override void CustomInitialization(MMF_Player owner)
        {
            // Set before the base initialization runs; the pooler is adjusted only after it, once
            // _objectPooler has been checked.
            if (Active && CreateObjectPool)
            {
                PoolParentTransform = ResolveSharedPoolRoot(owner);
                MutualizePools = true;
            }

            base.CustomInitialization(owner);
            
            // 풀 설정 조정
            if (_objectPooler != null)
            {
                // 풀 확장 방지
                _objectPooler.MutualizeWaitingPools = true;
                // If the pooler then returns null, CustomPlayFeedback falls back to recycling an
                // active object.
                _objectPooler.PoolCanExpand = false;
                
                // 최대 풀 크기 설정
                if (_objectPooler.PoolSize > maxPoolSize)
                {
                    _objectPooler.PoolSize = maxPoolSize;
                }
            }
        }

        /// <summary>
        /// On play we instantiate our object, parent it, position it and move it if needed
        /// </summary>
        /// <param name="position"></param>
        /// <param name="feedbacksIntensity"></param>
        protected override void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f)
        {
            if (!Active || !FeedbackTypeAuthorized || (GameObjectToInstantiate == null))
                return;

            if (_objectPooler != null)
            {
                // Reads the pooler's private _objectPool field by reflection so its
                // PooledGameObjects list can be scanned directly.
                var miniObjectPool = typeof(MMMiniObjectPooler)
                    .GetField("_objectPool", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(_objectPooler) as MMMiniObjectPool;
                
                // 비활성화된 오브젝트 찾기
                GameObject availableObject = miniObjectPool.PooledGameObjects
                    .FirstOrDefault(o => o != null && !o.activeInHierarchy);
                    
                if (availableObject != null)
                {
                    _newGameObject = availableObject;
                }
                else
                {
                    // Cleared first so that a previous play's object cannot bypass the forced
                    // recycle below.
                    _newGameObject = null;
                    // 풀이 가득 차지 않았으면 새로 생성
                    if (miniObjectPool.PooledGameObjects.Count < maxPoolSize)
                    {
                        // With maxPoolSize 100 and 60 pooled objects all active, the pooler is
                        // asked for another object; at 100 it is not asked.
                        _newGameObject = _objectPooler.GetPooledGameObject();
                    }
                    
                    // 그래도 null이면 강제로 재사용
                    if (_newGameObject == null)
                    {
                        // Reuses an object that is still active, cutting its effect short.
                        _newGameObject = ForceRecycleOldest(miniObjectPool);
                    }
                }
                
                if (_newGameObject != null)
                {
                    PositionObject(position);
                    _newGameObject.SetActive(true);
                }
            }
            
            // 여기는 풀이 없을 때만 실행됨
            else
            {
                _newGameObject = Object.Instantiate(GameObjectToInstantiate);

                if (_newGameObject != null)
                {
                    // Object.Instantiate without a parent puts the copy in the active scene, so it
                    // is moved into the owner's scene.
                    SceneManager.MoveGameObjectToScene(_newGameObject, Owner.gameObject.scene);
                    PositionObject(position);
                }
            }
        }
        
        /// <summary>
        /// Orders the active pooled objects by the number after the last '-' in their names and
        /// deactivates the first one; names without a number sort last. For example, 'FX-3' is
        /// chosen over 'FX-12' and 'FX'. Returns null when nothing is active.
        /// </summary>
        private GameObject ForceRecycleOldest(MMMiniObjectPool pool)
        {
            var activeObjects = pool.PooledGameObjects
                .Where(o => o != null && o.activeInHierarchy)
                .OrderBy(o => ExtractInstanceIndex(o.name));
                
            if (!activeObjects.Any())
                return null;
                    
            var objToRecycle = activeObjects.First();
            objToRecycle.SetActive(false);
            return objToRecycle;
        }
        
        private int ExtractInstanceIndex(string value)
        {
            if (string.IsNullOrEmpty(value))
                return int.MaxValue;

            // 'Spark-7' gives 7, while 'Spark-7b' and '7-' give int.MaxValue.
            string[] parts = value.Split('-');
            if (parts.Length == 0) return int.MaxValue;

            string lastPart = parts[parts.Length - 1];
            if (int.TryParse(lastPart, out int result))
                return result;

            return int.MaxValue;
        }
        
        /// <summary>
        /// Creates the root when it is missing or destroyed, then moves it into the owner's scene
        /// if that scene is valid and different, so the owner initialized most recently decides the
        /// scene.
        /// </summary>
        private Transform ResolveSharedPoolRoot(MMF_Player owner)
        {
            if (!_sharedPoolRoot)
            {
                var root = new GameObject($"{nameof(InstantiateFX)}PoolRoot");
                _sharedPoolRoot = root.transform;
            }

            if (owner != null && owner.gameObject != null)
            {
                var scene = owner.gameObject.scene;
                if (scene.IsValid() && _sharedPoolRoot.gameObject.scene != scene)
                {
                    SceneManager.MoveGameObjectToScene(_sharedPoolRoot.gameObject, scene);
                }
            }

            return _sharedPoolRoot;
        }

        /// <summary>
        /// When followScaleTarget is set, its local scale is used for every mode except
        /// At_Transform_Position, which uses TargetTransform's local scale.
        /// </summary>
        protected override Vector3 GetScale()
        {
            if (followScaleTarget)
            {
                switch (PositionMode)
                {
                    case PositionModes.At_Position:
                        return followScaleTarget.transform.localScale;
                    case PositionModes.At_Transform_Position:
                        return TargetTransform.localScale;
                    case PositionModes.Follow_Owner:
                        return followScaleTarget.transform.localScale;
                    case PositionModes.At_Collider_Contact:
                        return followScaleTarget.transform.localScale;
                    default:
                        return followScaleTarget.transform.localScale;
                }
            }

            return base.GetScale();
        }

        public Transform followScaleTarget;
    }
}
