/*
 * Turns a boss hit area on and off in step with the boss's shooting animation events, and sends
 * the damage it takes to the boss's own health. Initialization points the companion
 * BossHitColliderHealth at the boss CharacterHealth and copies its maximum, and this repeats each
 * time the boss reports a new maximum. A single shot keeps the area active for one physics step,
 * while start and stop shooting bracket a longer span.
 */
using System.Collections;
using Dradaria;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    [RequireComponent(typeof(BossHitColliderHealth))]
    public class BossHitCollider : BossAnimComponent
    {
        public BossHitColliderHealth health;
        
        protected Coroutine _disableRoutine;

        
        public override void Initialization()
        {
            if (!health)
            {
                health = GetComponent<BossHitColliderHealth>();
            }
            
            D.Log($"BossHitCollider {bossActor.name} Initialization: {bossActor.CharacterHealth.MaximumHealth}");
            // With the boss health as master, every hit goes through BossHitColliderHealth.Damage
            // to the boss, so this proxy never loses health of its own.
            health.MasterHealth = bossActor.CharacterHealth;
            health.InitialHealth = health.MasterHealth.MaximumHealth;
            health.MaximumHealth = health.MasterHealth.MaximumHealth;
            health.ResetHealthToMaxHealth();
                
            bossActor.OnMaxHealthUpdated.Subscribe(_ => OnMaxHealthUpdated()).AddTo(this);
            
            base.Initialization();
        }

        public override void OnSingleShoot()
        {
            // A repeated single shot cancels the earlier pending disable, so the one-step window
            // restarts from this shot instead of closing early.
            if (_disableRoutine != null)
            {
                StopCoroutine(_disableRoutine);
            }
            Enable();
            _disableRoutine = StartCoroutine(DisableRoutine());
        }

        public override void OnStartShooting()
        {
            Enable();
        }

        public override void OnStopShooting()
        {
            Disable();
        }
        
        protected virtual void OnMaxHealthUpdated()
        {
            D.Log($"BossHitCollider {name} OnMaxHealthUpdated");
            health.MasterHealth = bossActor.CharacterHealth;
            health.InitialHealth = health.MasterHealth.MaximumHealth;
            health.MaximumHealth = health.MasterHealth.MaximumHealth;
            health.ResetHealthToMaxHealth();
        }
        
        protected IEnumerator DisableRoutine()
        {
            if (_disableRoutine != null)
            {
                StopCoroutine(_disableRoutine);
            }
            // Waiting for the next FixedUpdate lets one physics step run with the area active, so
            // a single shot can register hits before the object is switched off.
            yield return new WaitForFixedUpdate();
            Disable();
        }
        
        public override void Enable()
        {
            D.Log($"BossHitCollider {name} Enable");
            gameObject.SetActive(true);
        }
        
        public override void Disable()
        {
            if (_disableRoutine != null)
            {
                StopCoroutine(_disableRoutine);
                _disableRoutine = null;
            }
            D.Log($"BossHitCollider {name} Disable");
            gameObject.SetActive(false);
        }
    }
}
