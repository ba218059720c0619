/*
 * A base trigger component that routes Unity's 2D and 3D trigger enter and stay callbacks into one
 * virtual Colliding method. Each callback passes only if its own flag is set in triggerFilter.
 * Colliding first asks EvaluateAvailability, which rejects calls while the component is inactive,
 * for objects outside targetLayerMask, and at time zero; subclasses override Colliding to add
 * their effect. With useOnce set, the whole GameObject is deactivated after the first accepted
 * collision, so no further callbacks arrive.
 */
using System;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.World
{
    public class GenericTrigger : MonoBehaviour
    {
        /// <summary>
        /// The values combine with |, and each trigger callback tests its own bit with &amp;.
        /// Example: All_2D is (1&lt;&lt;6)|(1&lt;&lt;7) = 192, so a filter of All_2D accepts both
        /// 2D callbacks and neither 3D one.
        /// </summary>
        [Flags]
        public enum TriggerAndCollisionMask
        {
            IgnoreAll = 0,

            OnTriggerEnter = 1 << 0,
            OnTriggerStay = 1 << 1,

            OnTriggerEnter2D = 1 << 6,
            OnTriggerStay2D = 1 << 7,

            All_3D = OnTriggerEnter | OnTriggerStay,

            All_2D = OnTriggerEnter2D | OnTriggerStay2D,

            All = All_3D | All_2D
        }


        public const TriggerAndCollisionMask allowedTriggerCallbacks = TriggerAndCollisionMask.OnTriggerEnter2D;


        [Tooltip("the layers that will be collided by this object")]
        public LayerMask targetLayerMask;

        public bool useOnce = true;

        /// <summary>
        /// Defaults to OnTriggerEnter2D alone, so stay and 3D callbacks are ignored unless the
        /// filter is widened in the inspector.
        /// </summary>
        public TriggerAndCollisionMask triggerFilter = TriggerAndCollisionMask.OnTriggerEnter2D;


        /// <summary>
        /// When a collision happens, we call this method to do what it is supposed to do
        /// </summary>
        /// <param name="collider">The object that's entering the area</param>
        protected virtual void Colliding(GameObject collider)
        {
            if (!EvaluateAvailability(collider))
            {
                return;
            }

            if (useOnce)
            {
                this.gameObject.SetActive(false);
            }
        }

        protected virtual bool EvaluateAvailability(GameObject collider)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }

            if (!MMLayers.LayerInLayerMask(collider.layer, targetLayerMask))
            {
                return false;
            }

            // Rejects any contact reported while Time.time is exactly zero, as at the very start
            // of play.
            if (Time.time == 0f)
            {
                return false;
            }

            return true;
        }

        #region Triggers

        /// <summary>
        /// Stay callbacks fire on every physics step while the collider remains inside, so with
        /// useOnce off Colliding runs repeatedly.
        /// </summary>
        public virtual void OnTriggerStay2D(Collider2D collider)
        {
            if ((triggerFilter & TriggerAndCollisionMask.OnTriggerStay2D) == 0)
                return;

            Colliding(collider.gameObject);
        }

        public virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if ((triggerFilter & TriggerAndCollisionMask.OnTriggerEnter2D) == 0)
                return;

            Colliding(collider.gameObject);
        }

        public virtual void OnTriggerStay(Collider collider)
        {
            if ((triggerFilter & TriggerAndCollisionMask.OnTriggerStay) == 0)
                return;

            Colliding(collider.gameObject);
        }

        public virtual void OnTriggerEnter(Collider collider)
        {
            if ((triggerFilter & TriggerAndCollisionMask.OnTriggerEnter) == 0)
                return;

            Colliding(collider.gameObject);
        }

        #endregion
    }
}
