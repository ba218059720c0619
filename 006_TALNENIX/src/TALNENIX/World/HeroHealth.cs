/*
 * Hero-specific health layered over the TopDownEngine health wrapper. Healing is blocked while the
 * hero is dead or carries the plague curse, and it is scaled by the recovery-rate stat. Damage is
 * ignored while the dungeon is paused or the character is frozen, and it is doubled under the
 * death curse. Health changes go to MasterHealth when one is set, otherwise to this component.
 * Kill has two exits before normal death handling: a death-curse shine entry triggers a one-time
 * revive with a knockback pulse, and a dungeon that allows revival reports a HeroDeath event
 * instead.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Dradaria.Extensions.Wrappers;
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    public class HeroHealth : MMHealthWrapper
    {
        /// <summary>
        /// Feedback played on heals; it is optional, so each use is null-conditional.
        /// </summary>
        public MMF_Player HealFeedback;

        public override void Initialization()
        {
            base.Initialization();

            // Passes this GameObject to the heal feedback's Initialization; skipped when no
            // feedback is assigned.
            HealFeedback?.Initialization(gameObject);
        }

        /// <summary>
        /// The character cast with as, so this is null when the character is not a HeroActor.
        /// </summary>
        public HeroActor Hero => _character as HeroActor;

        public override void ReceiveHealth(float healAmount, GameObject instigator)
        {
            // A hero at zero health cannot be healed back; return from death goes through Kill's
            // revive paths instead.
            if (CurrentHealth <= 0)
            {
                return;
            }

            // While the plague curse is present, healing is fully blocked; only the key's presence
            // matters, and the curse actor itself is discarded.
            if (Hero.curseActors.TryGetValue(CurseType.CurseOfPlague, out var _))
            {
                return;
            }

            // The heal is multiplied by the recovery-rate stat, for example 20 healing at a rate
            // of 1.5 gives 30.
            float heal = healAmount * Hero.runtimeStats.Records[HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID]
                .GetValue();

            // Health is clamped to MaximumHealth: at 90 of 100, a heal of 30 ends at 100, not 120.
            if (MasterHealth != null)
            {
                MasterHealth.SetHealth(Mathf.Min(CurrentHealth + heal, MaximumHealth));
            }
            else
            {
                SetHealth(Mathf.Min(CurrentHealth + heal, MaximumHealth));
            }

            // The heal feedback intensity is the scaled heal amount, not the requested one.
            HealFeedback?.PlayFeedbacks(transform.position, heal);
            UpdateHealthBar(true);
        }

        public override void Damage(float damage, GameObject instigator, float flickerDuration,
            float invincibilityDuration, Vector3 damageDirection, List<TypedDamage> typedDamages = null)
        {
            // if the object is not damageable, we do nothing and exit
            if (!CanTakeDamageThisFrame())
            {
                return;
            }

            // HasInstance is checked first, so with no dungeon manager present damage is never
            // blocked by this check.
            if (DungeonManager.HasInstance && DungeonManager.Instance.IsPaused)
            {
                return;
            }
            
            // A frozen character takes no damage at all.
            if(_character != null && _character.ConditionState.CurrentState == CharacterStates.CharacterConditions.Frozen) return;

            // Calcualte damage
            damage = ComputeDamageOutput(damage, typedDamages, true);
            //저주 받은 영웅 데미지 2배
            if (Hero && Hero.curseActors.ContainsKey(CurseType.CurseOfDeath)) damage *= 2f;

            // Health before the hit is captured so the damage event can report both values; it is
            // read from MasterHealth when that one holds the health.
            float previousHealth = CurrentHealth;
            if (MasterHealth != null)
            {
                previousHealth = MasterHealth.CurrentHealth;
                MasterHealth.SetHealth(MasterHealth.CurrentHealth - damage);
            }
            else
            {
                SetHealth(CurrentHealth - damage);
            }

            LastDamage = damage;
            LastDamageDirection = damageDirection;

            //hit 이벤트 전송
            OnHit?.Invoke();

            // A positive invincibility duration disables damage now and re-enables it through a
            // coroutine after that duration.
            if (invincibilityDuration > 0)
            {
                DamageDisabled();
                StartCoroutine(DamageEnabled(invincibilityDuration));
            }

            // we trigger a damage taken event
            MMDamageTakenEvent.Trigger(this, instigator, CurrentHealth, damage, previousHealth, typedDamages);

            // we play the various feedbacks
            if (TargetAnimator != null)
            {
                TargetAnimator.SetTrigger("Damage");
            }

            // Feedback intensity either follows the final damage amount or stays fixed at 1.
            if (FeedbackIsProportionalToDamage)
            {
                DamageMMFeedbacks?.PlayFeedbacks(transform.position, damage);
            }
            else
            {
                DamageMMFeedbacks?.PlayFeedbacks(transform.position, 1f);
            }

            // we update the health bar
            UpdateHealthBar(true);

            // we check if we have any CharacterConditionChanges associated with the typedDamages
            ComputeCharacterConditionStateChanges(typedDamages);
            ComputeCharacterMovementMultipliers(typedDamages);

            // Death is checked on whichever component holds the health, and negative health is
            // clamped to 0 before Kill runs.
            if (MasterHealth != null)
            {
                if (MasterHealth.CurrentHealth <= 0)
                {
                    MasterHealth.CurrentHealth = 0;
                    MasterHealth.Kill();
                }
            }
            else
            {
                if (CurrentHealth <= 0)
                {
                    CurrentHealth = 0;
                    Kill();
                }
            }
        }

        public override void Kill()
        {
            // Immune health ignores Kill entirely. SolomonStarAsync sets this flag while it
            // revives, so a kill during the revive does nothing.
            if (ImmuneToDamage)
                return;

            // we reset our character's condition, and set it to dead
            if (_character != null)
            {
                _character.ConditionState.ChangeState(CharacterStates.CharacterConditions.Dead);
                _character.Reset();
            }

            // we set our health to zero
            SetHealth(0f);

            // we prevent further damage
            StopAllDamageOverTime();
            DamageDisabled();

            // we play a death feedback
            DeathMMFeedbacks?.PlayFeedbacks(transform.position);
            // we process the death animation changes
            if (TargetAnimator != null)
            {
                TargetAnimator.SetTrigger("Death");
            }

            // A death-curse entry in the hero's shine actors works as a one-use extra life. It is
            // removed and the revive runs. Events, collider and model shutdown, and destruction
            // are all skipped. Health was already set to 0 and damage disabled above; the revive
            // restores both.
            if (Hero.shineActors.ContainsKey(CurseType.CurseOfDeath))
            {
                Hero.shineActors.Remove(CurseType.CurseOfDeath);
                // Forget starts the revive without awaiting it, so Kill returns at once and the
                // revive finishes after a 1 ms delay.
                SolomonStarAsync(1).Forget();
                return;
            }

            // When the dungeon allows revival, death is reported as a HeroDeath event and the
            // controller is reset. OnDeath, the engine death events and object destruction are
            // skipped on this path.
            if (DungeonManager.Instance.CanRevive)
            {
                HeroEvent.Trigger(HeroEventTypes.HeroDeath, _character as HeroActor);
                _controller.Reset();
                return;
            }
            
            
            // we trigger a death event
            OnDeath?.Invoke();
            if (_character != null && _character.CharacterType == Character.CharacterTypes.Player)
            {
                TopDownEngineEvent.Trigger(TopDownEngineEventTypes.PlayerDeath, _character);
            }

            MMLifeCycleEvent.Trigger(this, MMLifeCycleEventTypes.Death);


            // we prevent the character from colliding with other objects
            if (DisableCollisionsOnDeath)
            {
                // Collisions are switched off on the main colliders and the controller, and also
                // on every child collider when that option is set.
                if (_collider2D != null)
                {
                    _collider2D.enabled = false;
                }

                if (_collider3D != null)
                {
                    _collider3D.enabled = false;
                }

                if (_controller != null)
                {
                    _controller.CollisionsOff();
                }

                if (DisableChildCollisionsOnDeath)
                {
                    Collider2D[] colliders2D = gameObject.GetComponentsInChildren<Collider2D>();
                    foreach (Collider2D collider in colliders2D)
                    {
                        collider.enabled = false;
                    }

                    Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
                    foreach (Collider collider in colliders)
                    {
                        collider.enabled = false;
                    }
                }
            }

            if (DisableControllerOnDeath && _controller != null)
            {
                _controller.enabled = false;
            }

            if (DisableControllerOnDeath && _characterController != null)
            {
                _characterController.enabled = false;
            }

            if (DisableModelOnDeath && this.Model != null)
            {
                this.Model.SetActive(false);
            }

            // we destroy the object after a while if needed
            if (DelayBeforeDestruction > 0f)
            {
                // Destruction waits DelayBeforeDestruction seconds through Invoke, or happens at
                // once when that value is zero or less.
                Invoke("DestroyObject", DelayBeforeDestruction);
            }
            else
            {
                DestroyObject();
            }
        }

        /// <summary>
        /// Revive routine: the hero is immune to damage throughout. After delay milliseconds it
        /// pushes away nearby colliders, then returns the hero to full health.
        /// </summary>
        public virtual async UniTask SolomonStarAsync(int delay)
        {
            ImmuneToDamage = true;
            await UniTask.Delay(delay);
            // Every 2D collider within 60 units is considered, not only enemies; only those with a
            // TopDownController are pushed.
            Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, 60f);
            foreach (Collider2D enemy in enemies)
            {
                Vector3 pushDirection = enemy.transform.position - transform.position;
                // Force is 500 times an ease-out-cubic of distance over 60, so farther objects are
                // pushed harder. At 30 units the eased 0.5 becomes 0.875, giving 437.5; at 60
                // units or more the force is 500.
                float pushForce = MMTween.EaseOutCubic(Mathf.Clamp01(Vector2.Distance(enemy.transform.position, transform.position) / 60f)) *
                                  500f;
                TopDownController enemyController = enemy.gameObject.MMFGetComponentNoAlloc<TopDownController>();
                if (enemyController)
                {
                    enemyController.Impact(pushDirection.normalized, pushForce);
                }
            }

            if (_character != null)
            {
                // After healing through the hero, the condition returns to Normal and the
                // character is reset. Health is then forced to maximum and damage re-enabled
                // before immunity ends.
                Hero.HealByPercentage(1f);
                _character.ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
                _character.Reset();
            }

            CurrentHealth = MaximumHealth;
            DamageEnabled();
            ImmuneToDamage = false;
        }
    }
}
