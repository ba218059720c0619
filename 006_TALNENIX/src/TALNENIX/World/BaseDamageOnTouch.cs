using TALNENIX.Common;
using TALNENIX.Manager;
using Dradaria.Extensions;
using Dradaria.Extensions.Wrappers;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    /// <summary>
    /// Shared contact damage for bullets and skills: direct damage, damage over time, slow effects
    /// and damage meter reporting.
    /// </summary>
    public abstract class BaseDamageOnTouch : DamageOnTouch
    {
        public float ignoreResetPeriod;

        public bool applyCollidingDamage = true;

        // damage
        protected float baseDamageCaused;
        protected LayerMask initialTargetLayerMask;
        protected TypedDamage typedDamage;
        protected float lastTimestamp;

        // String cache to avoid ToString() allocation every frame
        protected string skillTypeName;

        public HeroSkill SourceSkill { get; protected set; }

        public override void Initialization()
        {
            base.Initialization();

            // save the initial layer masks
            initialTargetLayerMask = TargetLayerMask;

            // TypedDamage 인스턴스 생성 및 초기화
            // + TypedDamage 는 Stack 되지 않음. (ex: MovementMultiplier = 0.5 -> 0.5 -> 0.5, 0.25 x)
            InitializeTypedDamage();
        }

        /// <summary>
        /// TypedDamage 인스턴스 생성 및 초기화
        /// </summary>
        protected virtual void InitializeTypedDamage()
        {
            // TypedDamages 리스트에 TypedDamage가 없으면 생성
            if (TypedDamages.Count == 0)
            {
                // Guarantees at least one entry so typedDamage is never null after Initialization.
                TypedDamages.Add(new TypedDamage());
            }

            // 첫 번째 TypedDamage 인스턴스 사용
            typedDamage = TypedDamages[0];
        }

        /// <summary>
        /// PlayerController 에서 bullet spawn 시 skill 정보 공유하기 위함
        /// </summary>
        /// <param name="skillData"></param>
      public virtual void SetSourceOfSkill(HeroSkill skillData)
        {
            // The type name is cached here so damage meter events do not allocate a string on
            // every hit.
            SourceSkill = skillData;
            skillTypeName = skillData?.skillSo.type.ToString(); // Cache skill type name
        }

        /// <summary>
        /// 타겟 유효성 검증
        /// </summary>
        protected virtual bool ValidateDamageTarget(Health health)
        {
            // this == null catches a destroyed Unity object still referenced by a callback.
            if (this == null || health == null)
                return false;

            if (!isActiveAndEnabled || !health.isActiveAndEnabled)
                return false;

            return health.CanTakeDamageThisFrame();
        }

        /// <summary>
        /// 일반 피해 적용
        /// </summary>
        protected virtual void ApplyCommonDamage(Health health, float damageAmount, float invincibilityDuration, DamageType damageType = null)
        {
            if (!ValidateDamageTarget(health))
                return;

            if (typedDamage == null)
                return;

            // Min and max are set equal so every hit deals exactly damageAmount.
            baseDamageCaused = damageAmount;

            // 피해 타입 설정
            if (damageType != null)
            {
                typedDamage.AssociatedDamageType = damageType;
            }

            // TypedDamage의 이동 속도 배율 효과
            ApplyTypedDamageEffects(health);

            // 무적 시간 결정 (최소값 보장)
            float finalInvincibilityDuration = Mathf.Max(Constant.Battle.MIN_INVINCIBILITY_DURATION, invincibilityDuration);

            // 피해량 설정
            typedDamage.MinDamageCaused = baseDamageCaused;
            typedDamage.MaxDamageCaused = baseDamageCaused;

            // 피해 적용
            health.Damage(
                0, // 사용 안함
                gameObject,
                finalInvincibilityDuration, // flickerDuration, 사용 안함
                finalInvincibilityDuration,
                _damageDirection,
                TypedDamages
            );

            // DamageMeter 이벤트 트리거 (Skill 데미지 추적)
            TriggerDamageMeterEvent(health);
        }

        /// <summary>
        /// DamageOverTime 피해 적용 (독, 화상 등 지속 피해)
        /// </summary>
        protected virtual void ApplyCommonDamageOverTime(Health health, float damageAmount, float invincibilityDuration, int amountOfRepeats, float durationBetweenRepeats, DamageType damageType = null, GameObject instigator = null)
        {
            if (!ValidateDamageTarget(health))
                return;

            if (typedDamage == null)
                return;

            // DamageOverTime이 이미 진행 중이면 스킵
            if (damageType != null && health.IsDamageOverTime(damageType))
                return;

            baseDamageCaused = damageAmount;

            // 각 반복마다 기본 피해를 적용하므로 전체 피해를 repeat 수로 나눔
            int finalAmountOfRepeats = Mathf.Max(1, amountOfRepeats);

            // 피해 타입 설정
            if (damageType != null)
            {
                typedDamage.AssociatedDamageType = damageType;
            }

            // 피해량 설정
            typedDamage.MinDamageCaused = (int)(baseDamageCaused / finalAmountOfRepeats);
            typedDamage.MaxDamageCaused = (int)(baseDamageCaused / finalAmountOfRepeats);

            // 무적 시간 결정 (최소값 보장)
            float finalInvincibilityDuration = Mathf.Max(Constant.Battle.MIN_INVINCIBILITY_DURATION, invincibilityDuration);

            // instigator 가 없으면 현재 GameObject 사용
            var finalInstigator = instigator ?? gameObject;

            // DamageOverTime 적용
            health.DamageOverTime(
                0, // 사용 안함
                finalInstigator,
                finalInvincibilityDuration, // flickerDuration, 사용 안함
                finalInvincibilityDuration,
                _damageDirection,
                TypedDamages,
                finalAmountOfRepeats,
                durationBetweenRepeats,
                true, // delayFirstRepeat
                damageType
            );

            // DamageMeter 이벤트 트리거 (총 피해량 기록)
            if (SourceSkill != null)
            {
                // The meter records the full amount requested, not the truncated per-repeat sum.
                DamageMeterEvent.Trigger(SourceSkill, baseDamageCaused, skillTypeName);
            }
        }

        /// <summary>
        /// DamageMeter 이벤트 트리거 (Skill 데미지 추적용)
        /// </summary>
        protected virtual void TriggerDamageMeterEvent(Health health)
        {
            // SourceSkill이 있으면 데미지 이벤트 트리거
            if (SourceSkill != null)
            {
                // Reports health.LastDamage, so it must run after health.Damage has applied the
                // hit.
                DamageMeterEvent.Trigger(SourceSkill, health.LastDamage, skillTypeName);
            }
        }

        /// <summary>
        /// TypedDamage의 이동 속도 배율 효과 적용
        /// </summary>
        protected virtual void ApplyTypedDamageEffects(Health health)
        {
            // TypedDamage에서 Slow 타입 찾기
            TypedDamage slowTypedDamage = null;
            foreach (var typedDmg in TypedDamages)
            {
                // Matches the damage type asset by name; only the first slow entry with a movement
                // multiplier is applied.
                if (typedDmg.AssociatedDamageType != null && 
                    typedDmg.AssociatedDamageType.name == "Slow" && 
                    typedDmg.ApplyMovementMultiplier)
                {
                    slowTypedDamage = typedDmg;
                    break;
                }
            }

            // Slow 타입이 없으면 종료
            if (slowTypedDamage == null)
                return;

            // IMMHealthWrapper인 경우 MovementAgent에 이동 배율 효과 전달
            if (health is IMMHealthWrapper healthWrapper && healthWrapper.MovementAgent != null)
            {
                healthWrapper.MovementAgent.ApplyMovementMultiplier(
                    slowTypedDamage.MovementMultiplier,
                    slowTypedDamage.MovementMultiplierDuration
                );
            }
        }

        protected virtual void FixedUpdate()
        {
            ResetIgnoreListPeriodically();
        }

        protected virtual void ResetIgnoreListPeriodically()
        {
            // 무시 목록이 없거나 1개 이하일 경우 스킵
            if (_ignoredGameObjects == null || _ignoredGameObjects.Count <= 1)
            {
                return;
            }

            if (ignoreResetPeriod <= 0)
            {
                return;
            }

            // 지정된 시간이 지나면 ignore list 초기화, 최소 1개는 무시하게 만듬
            if (Time.time - lastTimestamp > ignoreResetPeriod)
            {
                // Entry 0 is kept ignored after the clear so the most recently hit target is not
                // hit again at once.
                var lastItem = _ignoredGameObjects[0];

                ClearIgnoreList();
                IgnoreGameObject(lastItem);
                lastTimestamp = Time.time;
            }
        }

        protected virtual void ResetTargetLayer()
        {
            TargetLayerMask = initialTargetLayerMask;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Restores the target mask and empties the ignore list so a pooled object starts clean
            // when reused.
            ResetTargetLayer();

            // reset the list of ignored objects
            _ignoredGameObjects.Clear();
        }

        /// <summary>
        /// ignore list 는 skip 아니고, target layer 에 있으면 "항상" 충돌함
        /// </summary>
        /// <param name="collider"></param>
        /// <returns></returns>
        protected override bool EvaluateAvailability(GameObject collider)
        {
            if (!base.EvaluateAvailability(collider))
            {
                return false;
            }

            // InfinityDungeonManager가 reset 진행 중이면 충돌 무시
            if (DungeonManager.Instance is InfinityDungeonManager infinityDungeonManager
                && infinityDungeonManager.IsReloadScheduled)
            {
                return false;
            }

            // Dungeon이 플레이 중이 아니면 false
            if (!DungeonManager.Instance.IsPlaying)
            {
                return false;
            }

            return true;
        }
    }
}
