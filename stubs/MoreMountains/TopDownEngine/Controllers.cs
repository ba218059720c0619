// Stand-in for MoreMountains.TopDownEngine's TopDownController and TopDownController2D: the
// controller holds the movement it is given and moves its transform by it each frame, plus an
// impact force that fades out; gravity, grounding and collisions are flags (nothing is simulated).
using UnityEngine;

namespace MoreMountains.TopDownEngine
{
    public partial class TopDownController : TopDownMonoBehaviour
    {
        public Vector3 CurrentMovement { get; protected set; }
        public Vector3 CurrentDirection { get; protected set; }
        public Vector3 Speed { get; protected set; }
        public Vector3 Velocity { get; protected set; }
        public Vector3 VelocityLastFrame { get; protected set; }
        public Vector3 Acceleration { get; protected set; }
        public Vector3 AddedForce { get; protected set; }
        public bool GravityActive { get; protected set; } = true;
        public bool Grounded { get; protected set; } = true;
        public bool JustGotGrounded { get; protected set; }
        public bool CollisionsActive { get; protected set; } = true;

        /// <summary>The centre of the object's 2D collider, or its position.</summary>
        public virtual Vector3 ColliderCenter
        {
            get
            {
                var col = GetComponent<Collider2D>();
                return col != null ? col.bounds.center : transform.position;
            }
        }

        [System.NonSerialized] protected Vector3 _impact;

        protected virtual void Awake() => Reset();

        public virtual void SetMovement(Vector3 movement)
        {
            CurrentMovement = movement;
            if (movement != Vector3.zero) CurrentDirection = movement.normalized;
        }

        public virtual void Impact(Vector3 direction, float force) => _impact = direction.normalized * force;

        public virtual void SetGravityActive(bool state) => GravityActive = state;

        public virtual void CollisionsOff() => CollisionsActive = false;

        public virtual void CollisionsOn() => CollisionsActive = true;

        protected virtual void CheckIfGrounded()
        {
            JustGotGrounded = !Grounded;
            Grounded = true;
        }

        /// <summary>The impact force fades towards zero and is added to the movement.</summary>
        protected virtual void ApplyImpact()
        {
            AddedForce = _impact;
            _impact = Vector3.Lerp(_impact, Vector3.zero, 5f * Time.deltaTime);
            if (_impact.sqrMagnitude < 0.0001f) _impact = Vector3.zero;
        }

        protected virtual void Update()
        {
            CheckIfGrounded();
            ApplyImpact();
            VelocityLastFrame = Velocity;
            Velocity = CurrentMovement + AddedForce;
            Speed = Velocity;
            Acceleration = Time.deltaTime > 0f ? (Velocity - VelocityLastFrame) / Time.deltaTime : Vector3.zero;
            // The transform is moved by the velocity each frame, with no physics body and no
            // collision test. The engine's 2D controller moves a Rigidbody2D instead, so the empty
            // FixedUpdate and LateUpdate here skip the physics work the real controllers do.
            transform.position += Velocity * Time.deltaTime;
        }

        protected virtual void FixedUpdate() { }

        protected virtual void LateUpdate() { }

        public virtual void Reset()
        {
            _impact = Vector3.zero;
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
    }

    public partial class TopDownController2D : TopDownController { }
}
