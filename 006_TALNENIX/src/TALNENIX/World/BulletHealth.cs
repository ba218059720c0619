using System.Collections;
using Dradaria.Extensions.Wrappers;
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    /// <summary>
    /// 성능 최적화를 위해 enemy 와 6가지 함수를 비슷하게 유지해주세요.
    /// </summary>
    public class BulletHealth : MMHealthWrapper
    {
        protected Bullet _bullet;

        /// <summary>
        /// 색상 변경 없이 Health 초기화
        /// </summary>
        public override void Initialization()
        {
            if (Model != null)
            {
                Model.SetActive(true);
            }

            // The renderer is looked up on this object or its parents; if none is found, any
            // earlier reference is kept.
            if (gameObject.GetComponentInParent<Renderer>() != null)
            {
                _renderer = GetComponentInParent<Renderer>();
            }

            if (_renderer != null)
            {
                // we checks if we have a color property on the model
                if (UseMaterialPropertyBlocks && _propertyBlock == null)
                {
                    _propertyBlock = new MaterialPropertyBlock();
                }

                if (ResetColorOnRevive)
                {
                    if (UseMaterialPropertyBlocks)
                    {
                        if (_renderer.sharedMaterial.HasProperty(ColorMaterialPropertyName))
                        {
                            _hasColorProperty = true;
                            _initialColor = _renderer.sharedMaterial.GetColor(ColorMaterialPropertyName);
                        }
                    }
                    else
                    {
                        if (_renderer.material.HasProperty(ColorMaterialPropertyName))
                        {
                            _hasColorProperty = true;
                            _initialColor = _renderer.material.GetColor(ColorMaterialPropertyName);
                        }
                    }
                }
            }

            // we initialize our damage over time coroutines lists
            _interruptiblesDamageOverTimeCoroutines = new System.Collections.Generic.List<Health.InterruptiblesDamageOverTimeCoroutine>();
            _damageOverTimeCoroutines = new System.Collections.Generic.List<Health.InterruptiblesDamageOverTimeCoroutine>();
            _initialLayer = gameObject.layer;
            DamageMMFeedbacks?.Initialization(gameObject);
            DeathMMFeedbacks?.Initialization(gameObject);
            StoreInitialPosition();
            _initialized = true;
            DamageEnabled();

            // The Bullet and collider are cached once; DestroyObject relies on _bullet being set
            // here.
            if (!_bullet)
            {
                _bullet = gameObject.GetComponent<Bullet>();
            }

            if (!_collider2D)
            {
                _collider2D = gameObject.GetComponent<Collider2D>();
            }
        }

        /// <summary>
        /// Override the Revive method to add collision re-enabling
        /// </summary>
        public override void Revive()
        {
            // Reviving before the first Initialization is ignored.
            if (!_initialized)
            {
                return;
            }

            // Re-enable collision
            EnableCollision();

            // we reset our object's layer to its initial layer
            if (ChangeLayerOnDeath)
            {
                gameObject.layer = _initialLayer;
                if (ChangeLayersRecursivelyOnDeath)
                {
                    transform.ChangeLayersRecursively(_initialLayer);
                }
            }

            // we restore health to its initial value
            Initialization();
            InitializeCurrentHealth();
            OnRevive?.Invoke();
        }

        /// <summary>
        /// disable collision when kill
        /// </summary>
        protected virtual void DisableCollision()
        {
            if (_collider2D)
            {
                _collider2D.enabled = false;
                // isTrigger is turned off while disabled and restored by EnableCollision, so the
                // pair must stay symmetric.
                _collider2D.isTrigger = false;
            }
        }

        /// <summary>
        /// 충돌 다시 활성화
        /// </summary>
        protected virtual void EnableCollision()
        {
            if (_collider2D)
            {
                _collider2D.enabled = true;
                _collider2D.isTrigger = true;
            }
        }

        public override void Kill()
        {
            // Health is zeroed first so any listener reading CurrentHealth during the death
            // feedbacks sees 0.
            SetHealth(0f);
            StopAllDamageOverTime();
            DamageDisabled();

            DeathMMFeedbacks?.PlayFeedbacks(transform.position);

            // animation 가 있을 경우 해당 애니메이션 수행
            if (TargetAnimator != null)
            {
                TargetAnimator.SetTrigger("Death");
            }

            // if we should disable the collider on death
            if (DisableCollisionsOnDeath)
            {
                DisableCollision();
            }

            // if we should change the layer on death
            if (ChangeLayerOnDeath)
            {
                gameObject.layer = LayerOnDeath.LayerIndex;
            }

            // if we should disable the model on death
            if (DisableModelOnDeath && Model != null)
            {
                Model.SetActive(false);
            }

            // With a positive delay the bullet stays in place with the death feedbacks playing
            // before it is released.
            if (DelayBeforeDestruction > 0f)
            {
                StartCoroutine(DelayDestructionRoutine(DelayBeforeDestruction));
            }
            else
            {
                DestroyObject();
            }
        }

        /// <summary>
        /// Damage 없이 Health 만 감소시키며 체력이 0 이면 Kill 을 호출
        /// </summary>
        /// <param name="damage"></param>
        /// <param name="instigator"></param>
        /// <param name="flickerDuration"></param>
        /// <param name="invincibilityDuration"></param>
        /// <param name="damageDirection"></param>
        /// <param name="typedDamages"></param>
        public override void Damage(
            float damage,
            GameObject instigator,
            float flickerDuration,
            float invincibilityDuration,
            Vector3 damageDirection,
            System.Collections.Generic.List<TypedDamage> typedDamages = null
        )
        {
            // Damage amount, typed damages and direction are ignored; every accepted hit costs
            // exactly one health point, so health counts hits left.
            if (!CanTakeDamageThisFrame())
            {
                return;
            }

            // 총알은 한 번 부딪힐 때마다 체력을 1 씩 감소시키고, 0 이하가 되면 Kill.
            SetHealth(CurrentHealth - 1);
            // A bullet with 3 health survives two hits and is killed by the third.
            if (CurrentHealth <= 0f)
            {
                CurrentHealth = 0f;
                Kill();
            }
        }

        protected virtual IEnumerator DelayDestructionRoutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            DestroyObject();
        }

        /// <summary>
        /// Bullet 에서는 GameObject 를 Destroy 하지 않고 비활성화 시킴.
        /// </summary>
        protected override void DestroyObject()
        {
            // Signals the bullet to be recycled instead of destroying the GameObject; requires
            // _bullet from Initialization.
            _bullet.OnBulletDestroy.OnNext(Unit.Default);
        }
    }
}
