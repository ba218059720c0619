/*
 * Pushes objects that have a TopDownController2D away from the owner while they stay inside a
 * circle around this object. Initialize must run first to store the owner, allocate the 30-slot
 * overlap buffer and put the owner on the ignore list. Update does nothing until the owner is set
 * and ActivatePush has been called. Each frame, every collider found in the circle is filtered by
 * EvaluateAvailability. If it has a controller, it gets an impact and the push feedback plays.
 */
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using MoreMountains.Feedbacks;

namespace TALNENIX.World
{
    public class EnemyPusher : MonoBehaviour
    {
        [Header("Detection")]
        public LayerMask targetLayerMask;
        public float radius = 32f;
        public float pushPower = 160f;

        [Header("Visual Effect")]
        public MMF_Player OnPushFeedback;
        
        bool _isPushActive = false;
        Character _owner;
        System.Collections.Generic.List<GameObject> _ignoredGameObjects;
        TopDownController _colliderTopDownController;
        Vector3 _pushDirection;
        Collider2D[] _colliders;
        /// <summary>
        /// Overlap buffer size: beyond 30 colliders in range, the rest are not pushed that frame.
        /// </summary>
        const int MaxColliders = 30;

        public void Initialize(Character owner)
        {
            _owner = owner;
            _colliders = new Collider2D[MaxColliders];
            InitializeIgnoreList();
            
            if (OnPushFeedback != null)
                OnPushFeedback.Initialization();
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
            if (!_isPushActive || _owner == null) return;
            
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

            _colliderTopDownController = other.gameObject.MMFGetComponentNoAlloc<TopDownController2D>();

            if (_colliderTopDownController != null)
            {
                // Direction runs from the owner to the target. With the owner at (0, 0) and the
                // target at (3, 4) it normalizes to (0.6, 0.8) and is passed with pushPower 160. A
                // target at the owner's exact position yields a zero vector.
                _pushDirection = _colliderTopDownController.gameObject.transform.position - _owner.transform.position;
                // The impact is applied on every frame the target stays in range, not once per
                // entry.
                _colliderTopDownController.Impact(_pushDirection.normalized, pushPower);
                OnPushFeedback?.PlayFeedbacks();
            }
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

        public void ActivatePush()
        {
            _isPushActive = true;
        }

        public void DeactivatePush()
        {
            _isPushActive = false;
        }

        void OnDrawGizmosSelected()
        {
            if (_isPushActive)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(transform.position, radius);
            }
        }
    }
}
