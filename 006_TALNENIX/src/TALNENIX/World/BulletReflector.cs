/*
 * Reflects bullets that come within a circle around this object back the way they came and gives
 * them a new owner. Initialize must run first. It stores the owning Character, allocates the
 * 30-slot overlap buffer and puts the owner on the ignore list. Until then Update returns early
 * because the owner is null. Once ActivateReflection has been called, each Update queries the
 * circle and filters each hit through EvaluateAvailability. Every Bullet that passes is reversed,
 * retargeted and re-owned.
 */
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    public class BulletReflector : MonoBehaviour
    {
        [Header("Detection")]
        public LayerMask targetLayerMask;
        public float radius = 32f;
        public float reflectSpread = 10f;

        [Header("Visual Effect")]
        public MMF_Player OnReflectFeedback;
        
        bool _isReflectionActive = false;
        Character _owner;
        System.Collections.Generic.List<GameObject> _ignoredGameObjects;
        Bullet _bullet;
        Collider2D[] _colliders;
        /// <summary>
        /// Size of the overlap buffer: if more than 30 colliders lie in the circle, only the 30
        /// reported are handled that frame.
        /// </summary>
        const int MaxColliders = 30;

        public void Initialize(Character owner)
        {
            _owner = owner;
            _colliders = new Collider2D[MaxColliders];
            InitializeIgnoreList();
            
            if (OnReflectFeedback != null)
                OnReflectFeedback.Initialization();
        }

        void InitializeIgnoreList()
        {
            if (_ignoredGameObjects == null)
            {
                _ignoredGameObjects = new System.Collections.Generic.List<GameObject>();
            }
            
            _ignoredGameObjects.Clear();
            
            if (_owner != null)
                _ignoredGameObjects.Add(_owner.gameObject);
        }

        void Update()
        {
            if (!_isReflectionActive || _owner == null) return;
            
            CheckColliding();
        }

        void CheckColliding()
        {
            var numColliders = Physics2D.OverlapCircleNonAlloc(transform.position, radius, _colliders, targetLayerMask);
            
            for (int i = 0; i < numColliders; i++)
            {
                OnColliding(_colliders[i]);
            }
        }

        void OnColliding(Collider2D other)
        {
            if (!EvaluateAvailability(other.gameObject)) return;
            
            // Only process Bullet components
            _bullet = other.gameObject.MMGetComponentNoAlloc<Bullet>();
            if (_bullet == null) return;

            var bulletOwner = _bullet.GetOwner();
            // A bullet with an owner is reflected only if that owner's game object passes the same
            // checks, so bullets owned by _owner or by objects outside targetLayerMask are left
            // alone.
            if (bulletOwner != null && !EvaluateAvailability(bulletOwner.gameObject)) return;

            // Reverses the velocity, doubles its speed and turns it by a random angle between
            // -reflectSpread and reflectSpread degrees; for example, velocity (100, 0) with a zero
            // angle becomes (-200, 0).
            var direction = Quaternion.Euler(0, 0, Random.Range(-reflectSpread, reflectSpread)) * -_bullet.CurrentVelocity * 2f;
            _bullet.CurrentVelocity = direction;

            if (_bullet.TargetDamageOnTouch != null)
            {
                _bullet.TargetDamageOnTouch.TargetLayerMask = LayerManager.EnemiesLayerMask; 
            }
            _bullet.SetOwner(_owner);

            OnReflectFeedback?.PlayFeedbacks();
        }

        protected virtual bool EvaluateAvailability(GameObject other)
        {
            if (!this.isActiveAndEnabled || _ignoredGameObjects.Contains(other))
            {
                return false;
            }
            if (!(other.layer.MMLayerInLayerMask(targetLayerMask)))
            {
                return false;
            }
            return true;
        }

        public void ActivateReflection()
        {
            _isReflectionActive = true;
        }

        public void DeactivateReflection()
        {
            _isReflectionActive = false;
        }

        void OnDrawGizmosSelected()
        {
            if (_isReflectionActive)
            {
                Gizmos.color = Color.cyan;
                Gizmos.DrawWireSphere(transform.position, radius);
            }
        }
    }
}
