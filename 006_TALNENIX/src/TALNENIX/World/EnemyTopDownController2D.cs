/*
 * Adapts the engine's 2D top-down controller to an enemy whose motion is run by a navigation
 * entity. The base physics steps are emptied, and Update only mirrors the agent's force into
 * CurrentDirection. Impact stores a push on the entity's PushableEntity component through
 * EnemyAuthoring instead of moving the body directly.
 */
using MoreMountains.TopDownEngine;
using ProjectDawn.Navigation.Hybrid;
using Unity.Mathematics;
using UnityEngine;

namespace TALNENIX.World
{
    public class EnemyTopDownController2D : TopDownController2D
    {
        protected AgentAuthoring _agent;
        protected EnemyAuthoring _enemy;
        protected Vector2 _currentVelocity;
        
        protected override void Awake()
        {
            base.Awake();
            if (_agent == null)
            {
                _agent = GetComponent<AgentAuthoring>();
                _enemy = GetComponent<EnemyAuthoring>();
            }
        }

        protected override void ApplyImpact()
        {
        }

        public override void Impact(Vector3 direction, float force)
        {
            // Pushes of force 0.2 or less, zero directions and non-finite values are dropped.
            // Direction (0.6, 0.8, 0) with force 160 stores an impact of (96, 128, 0). If the
            // entity lacks the component, the EntityPushable setter drops the write.
            if (force > 0.2f && direction.magnitude > 0)
            {
                if (float.IsNaN(force) || float.IsInfinity(force) || 
                    float.IsNaN(direction.x) || float.IsInfinity(direction.x) ||
                    float.IsNaN(direction.y) || float.IsInfinity(direction.y) ||
                    float.IsNaN(direction.z) || float.IsInfinity(direction.z))
                {
                    return;
                }
                
                PushableEntity pushableEntity = _enemy.EntityPushable;
                
                pushableEntity.Impact = direction * force;
                pushableEntity.IsPushing = true;

                _enemy.EntityPushable = pushableEntity;
            }
        }

        protected override void Update()
        {
            CheckIfGrounded();
            
            // The agent body's force is used as the current velocity; a zero force normalizes to a
            // zero direction.
            _currentVelocity = new Vector2(_agent.EntityBody.Force.x, _agent.EntityBody.Force.y);
            
            CurrentDirection = _currentVelocity.normalized;
        }

        protected override void FixedUpdate()
        {
        }

        protected override void LateUpdate()
        {
        }

        /// <summary>
        /// Clears the movement state without calling the base Reset.
        /// </summary>
        public override void Reset()
        {
            GravityActive = true;
            Speed = Vector3.zero;
            Velocity = Vector3.zero;
            VelocityLastFrame = Vector3.zero;
            Acceleration = Vector3.zero;
            Grounded = true;
            JustGotGrounded = false;
            CurrentMovement = Vector3.zero;
            CurrentDirection = Vector3.zero;
            AddedForce = Vector3.zero;
        }

        public virtual void DisableAuthoring()
        {
            _agent.enabled = false;
            _enemy.enabled = false;
        }

        public virtual void EnableAuthoring()
        {
            _agent.enabled = true;
            _enemy.enabled = true;
        }
    }
}
