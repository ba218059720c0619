/*
 * Drives one shared boss health bar from a static event channel. BossHealthBarEvent.Trigger sends
 * Show, Update or Hide with a BossActor, and the handler, subscribed while enabled, routes each
 * type to OnShow, OnUpdate or OnHide. Shown bosses are kept in a list, so the bar stays up until
 * the last tracked boss is hidden, falling back to the most recently added remaining one.
 * Visibility changes are also announced through the static BossHealthBarVisibilityEvent.
 */
using TALNENIX.World;
using MoreMountains.Feedbacks;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

namespace TALNENIX.UI
{
    public struct BossHealthBarEvent
    {
        public delegate void Delegate(BossHealthBarEventTypes eventType, BossActor actor);
        private static event Delegate OnEvent;

        /// <summary>
        /// Clears all subscribers when runtime subsystems register at play start, so handlers from
        /// an earlier play session are not called.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void RuntimeInitialization() { OnEvent = null; }

        public static void Register(Delegate callback) { OnEvent += callback; }
        public static void Unregister(Delegate callback) { OnEvent -= callback; }
        public static void Trigger(BossHealthBarEventTypes eventType, BossActor actor) { OnEvent?.Invoke(eventType, actor); }
    }
    
    public class BossHealthBarHandler : MonoBehaviour
    {
        public MoreMountains.Tools.MMHealthBar healthBar;
        
        /// <summary>
        /// Bosses that have been shown and not yet hidden, in the order they were first shown.
        /// </summary>
        protected List<BossActor> _bossActors = new List<BossActor>();

        public static Action<bool> BossHealthBarVisibilityEvent;

        protected virtual void Awake()
        {
            // Falls back to an MMHealthBar on the same GameObject; the bar then starts hidden with
            // an empty 0-to-1 range.
            if (healthBar == null)
            {
                healthBar = GetComponent<MoreMountains.Tools.MMHealthBar>();
            }
            
            if (healthBar != null)
            {
                healthBar.AlwaysVisible = false;
                healthBar.UpdateBar(0f, 0f, 1f, false);
            }
        }

        protected virtual void OnBossHealthBarEvent(BossHealthBarEventTypes type, BossActor actor)
        {
            switch (type)
            {
                case BossHealthBarEventTypes.Show:
                    OnShow(actor);
                    break;
                case BossHealthBarEventTypes.Update:
                    OnUpdate(actor);
                    break;
                case BossHealthBarEventTypes.Hide:
                    OnHide(actor);
                    break;
            }
        }
        
        protected virtual void OnShow(BossActor actor)
        {
            if (!_bossActors.Contains(actor))
            {
                _bossActors.Add(actor);
            }
            
            if (healthBar)
            {
                var maxHealth = actor.CharacterHealth.MaximumHealth;
                // A maximum of zero or less is replaced by 1, so the bar range is never empty.
                healthBar.UpdateBar(actor.CharacterHealth.CurrentHealth, 0f, maxHealth > 0f ? maxHealth : 1f, true);
                healthBar.AlwaysVisible = true;
                BossHealthBarVisibilityEvent?.Invoke(true);
            }
        }
        
        /// <summary>
        /// Hide the boss health bar for the given tracked boss
        /// </summary>
        protected virtual void OnHide(BossActor actor)
        {
            if (!_bossActors.Contains(actor))
            {
                return;
            }
            
            _bossActors.Remove(actor);

            // Another boss is still tracked, so the bar switches to the last one in the list and
            // stays visible without sending the visibility event.
            if (_bossActors.Count > 0)
            {
                OnUpdate(_bossActors[_bossActors.Count - 1]);
                return;
            }

            if (healthBar != null)
            {
                healthBar.UpdateBar(0f, 0f, 1f, false);
                healthBar.AlwaysVisible = false;
            }
            
            BossHealthBarVisibilityEvent?.Invoke (false);
        }

        protected virtual void OnUpdate(BossActor actor)
        {
            // Updates for actors that were never shown, or have already been hidden, find nothing
            // and are ignored.
            var activeBossActor = _bossActors.Find(x => x == actor);
            if (activeBossActor)
            {
                var maxHealth = activeBossActor.CharacterHealth.MaximumHealth;
                healthBar.UpdateBar(activeBossActor.CharacterHealth.CurrentHealth, 0f,
                    maxHealth > 0f ? maxHealth : 1f, true);
            }
        }

        public virtual void OnEnable()
        {
            BossHealthBarEvent.Register(OnBossHealthBarEvent);
        }

        public virtual void OnDisable()
        {
            BossHealthBarEvent.Unregister(OnBossHealthBarEvent);
        }
    }
}
