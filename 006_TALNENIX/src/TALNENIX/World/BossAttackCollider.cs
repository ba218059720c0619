/*
 * Switches a damage-on-touch hitbox object on and off for boss attacks and keeps its damage equal
 * to the presenter's attack power times attackWeight. A single shot activates it for one physics
 * step, while continuous shooting leaves it active until stopped.
 */
using System.Collections;
using Dradaria;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    public class BossAttackCollider : BossAnimComponent
    {
        public EnemyDamageOnTouch damageOnTouch;
        public DamageType associatedDamageType;
        public bool applyCollidingDamage = true;
        public float invincibilityDuration;
        public float attackWeight = 1f;

        private Coroutine _disableRoutine;
        private BaseEnemyPresenter _enemyPresenter;

        /// <summary>
        /// bossActor must be assigned, through SetOwner or the inspector, before this runs, since
        /// the presenter comes from it. Damage is attack power × weight: 50 × 1.5 gives 75, and the
        /// subscription recomputes it on each change.
        /// </summary>
        public override void Initialization()
        {
            if (!damageOnTouch)
            {
                damageOnTouch = GetComponent<EnemyDamageOnTouch>();
            }

            _enemyPresenter = bossActor.EnemyPresenter;
            _enemyPresenter.AttackPower.Subscribe(OnAttackPowerChanged).AddTo(this);
            
            
            damageOnTouch.attackPower = _enemyPresenter.AttackPower.Value * attackWeight;
            damageOnTouch.associatedDamageType = associatedDamageType;
            damageOnTouch.applyCollidingDamage = applyCollidingDamage;
            damageOnTouch.InvincibilityDuration = invincibilityDuration;
        }

        public override void OnSingleShoot()
        {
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
        
        /// <summary>
        /// StartCoroutine runs this body up to its first yield before OnSingleShoot stores the new
        /// handle. That means _disableRoutine still refers to any earlier pending routine, which is
        /// stopped here. The collider then stays active through one fixed update before turning
        /// off.
        /// </summary>
        protected IEnumerator DisableRoutine()
        {
            if (_disableRoutine != null)
            {
                StopCoroutine(_disableRoutine);
            }

            yield return new WaitForFixedUpdate();
            
            Disable();
        }

        public override void Enable()
        {
            gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Clearing the handle marks that no disable is pending.
        /// </summary>
        public override void Disable()
        {
            _disableRoutine = null;
            gameObject.SetActive(false);
        }

        private void OnAttackPowerChanged(float attackPower)
        {
            D.Log("BossAttackCollider OnAttackPowerChanged: " + attackPower);

            damageOnTouch.attackPower = attackPower * attackWeight;
        }
    } 
}
