using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.TopDownEngine;
using R3;
using UnityEngine;

namespace Dradaria.Extensions.Wrappers
{
    /// <summary>
    /// R3 기반 DoT를 사용하는 Health 래퍼
    ///
    /// 핵심 변경사항:
    /// - Dictionary<(DamageType, GameObject), IDisposable> activeDots로 DoT 구독 관리
    /// - DamageOverTimeCo() 코루틴 → StartDoTWithR3() Observable 메서드로 교체
    /// - 무적 상태일 때 WaitForVulnerability()로 대기
    /// - DamageType별 무적 상태 추적
    ///
    /// 주의사항:
    /// - 외부 API 호환성 유지 (DamageOverTime 시그니처 동일)
    /// - OnDestroy에서 모든 DoT 정리
    /// </summary>
    public class MMHealthWrapper : Health, IMMHealthWrapper
    {
        /// <summary>
        /// Null when invulnerability is general or absent, not only when no damage type was given.
        /// </summary>
        public DamageType CurrentInvulnerabilityDamageType => hasDamageTypeSpecificInvulnerability ? currentInvulnerabilityDamageType : null;
        private DamageType currentInvulnerabilityDamageType;
        private bool hasDamageTypeSpecificInvulnerability = false;
        /// <summary>
        /// Set while a DoT tick applies its hit, whose own invincibility must not cancel the DoT.
        /// </summary>
        private bool applyingDotTick;
        public IMovementAgent MovementAgent { get; private set; }
        
        // R3 기반 DoT 관리
        private readonly Dictionary<(DamageType damageType, GameObject instigator), IDisposable> activeDots = new();
        /// <summary>
        /// Mirrors the keys of activeDots so the type-only query can scan values. Both dictionaries
        /// must be added to and removed from together.
        /// </summary>
        private readonly Dictionary<(DamageType damageType, GameObject instigator), DamageType> activeDotTypes = new();

        protected override void Awake()
        {
            base.Awake();
            // Prefers an IMovementAgent on this object, then one on a parent; otherwise
            // MovementAgent stays null.
            if (TryGetComponent<IMovementAgent>(out var initialMovementAgent))
                {
                    MovementAgent = initialMovementAgent;
                }
                else if (GetComponentInParent<IMovementAgent>() != null)
                {
                    MovementAgent = GetComponentInParent<IMovementAgent>();
                }
        }

        /// <summary>
        /// Disposes the timer subscriptions so no tick runs against a destroyed object.
        /// </summary>
        protected virtual void OnDestroy()
        {
            StopAllDamageOverTimeR3();
        }

        /// <summary>
        /// 특정 DamageType가 현재 DoT 사이클 중인지 확인
        /// </summary>
        public bool IsDamageOverTimeRunning(DamageType damageType)
        {
            // Linear scan over running DoTs. A null damageType matches DoTs started without a
            // type.
            return activeDotTypes.Values.Any(dt => dt == damageType);
        }

        /// <summary>
        /// 특정 DamageType와 instigator의 DoT가 현재 실행 중인지 확인
        /// </summary>
        public bool IsDamageOverTimeRunning(DamageType damageType, GameObject instigator)
        {
            return activeDots.ContainsKey((damageType, instigator));
        }

        /// <summary>
        /// 특정 DamageType에 대해 무적 상태인지 확인
        /// </summary>
        public bool IsInvulnerableAgainst(DamageType damageType)
        {
            // When not invulnerable, no damage type is blocked.
            if (!Invulnerable) return false;
            
            // 특정 DamageType 무적 중인 경우
            if (hasDamageTypeSpecificInvulnerability)
            {
                return currentInvulnerabilityDamageType == damageType;
            }
            
            // 일반 무적 (모든 DamageType 차단)
            return true;
        }

        /// <summary>
        /// DamageType을 명시하여 데미지 무효화 호출
        /// </summary>
        public void DamageDisabled(DamageType damageType)
        {
            // Becoming invulnerable cancels every running DoT, of every type and instigator.
            StopAllDamageOverTimeR3();
            
            // 기존 Health 로직 호출
            base.DamageDisabled();
            
            // DamageType 추적 설정
            hasDamageTypeSpecificInvulnerability = damageType != null;
            // A null damageType leaves general invulnerability, the same as the parameterless
            // overload.
            currentInvulnerabilityDamageType = damageType;
        }

        /// <summary>
        /// DamageType 없이 데미지 무효화 호출
        /// </summary>
        public override void DamageDisabled()
        {
            if (!applyingDotTick) StopAllDamageOverTimeR3();
            
            // 기존 Health 로직 호출
            base.DamageDisabled();
            
            // DamageType 무적 초기화 (일반 무적으로 처리)
            ResetDamageTypeInvulnerability();
        }

        /// <summary>
        /// 무적 해제 후 DamageType 무적 초기화
        /// </summary>
        public override void DamageEnabled()
        {
            base.DamageEnabled();
            
            ResetDamageTypeInvulnerability();
        }

        /// <summary>
        /// 지연 후 무적 해제, 완료 시 DamageType 무적 초기화
        /// </summary>
        public override IEnumerator DamageEnabled(float delay)
        {
            // The reset runs only after the base coroutine has finished its delay.
            yield return base.DamageEnabled(delay);
            
            ResetDamageTypeInvulnerability();
        }

        /// <summary>
        /// DamageOverTime을 R3 Observable로 구현 (외부 API 호환성 유지)
        /// </summary>
        public override void DamageOverTime(
            float damage,
            GameObject instigator,
            float flickerDuration,
            float invincibilityDuration,
            Vector3 damageDirection,
            List<TypedDamage> typedDamages = null,
            int amountOfRepeats = 0,
            float durationBetweenRepeats = 1f,
            bool interruptible = true,
            DamageType damageType = null)
        {
            // 동일한 instigator의 기존 DoT가 있다면 중단
            var key = (damageType, instigator);
            
            // Only one DoT runs per (damageType, instigator); a repeat call restarts it with fresh
            // ticks. Different instigators stack.
            if (activeDots.TryGetValue(key, out var existingDot))
            {
                existingDot.Dispose();
                activeDots.Remove(key);
                activeDotTypes.Remove(key);
            }
            
            // R3 기반 DoT 실행
            var newDot = StartDoTWithR3(
                damage,
                instigator,
                flickerDuration,
                invincibilityDuration,
                damageDirection,
                typedDamages,
                amountOfRepeats,
                durationBetweenRepeats,
                damageType,
                key);
                
            // Registered after subscribing. The subscription removes these same entries itself
            // when it completes; with no repeats it has already completed, so nothing is registered.
            if (amountOfRepeats <= 0) return;
            activeDots[key] = newDot;
            activeDotTypes[key] = damageType;
        }
        
        /// <summary>
        /// 모든 DoT 중단
        /// </summary>
        public override void StopAllDamageOverTime()
        {
            StopAllDamageOverTimeR3();
            // Stops the R3 streams first, then whatever the base class tracks.
            base.StopAllDamageOverTime();
        }

        /// <summary>
        /// 코루틴 기반 DoT는 사용하지 않음 (경고만 출력)
        /// </summary>
        protected override IEnumerator DamageOverTimeCo(
            float damage,
            GameObject instigator,
            float flickerDuration,
            float invincibilityDuration,
            Vector3 damageDirection,
            List<TypedDamage> typedDamages = null,
            int amountOfRepeats = 0,
            float durationBetweenRepeats = 1f,
            bool interruptible = true,
            DamageType damageType = null)
        {
            // R3 기반 StartDoTWithR3()으로 교체됨
            D.LogWarning("[MMHealthWrapper] DamageOverTimeCo should not be called. Use R3-based DamageOverTime instead.");
            // Deals no damage, so anything in the base class that starts this coroutine has no
            // effect.
            yield break;
        }

        public bool CanReceiveHealThisFrame()
        {
            if (!enabled)
            {
                return false;
            }

            // Dead objects cannot be healed, except when InitialHealth is 0.
            if (CurrentHealth <= 0f && InitialHealth != 0f)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// R3 기반 DoT 실행
        /// 
        /// 흐름:
        /// - Timer.Take(amountOfRepeats) = 정확히 amountOfRepeats 틱
        /// - 각 틱에서 무적 상태면 해제될 때까지 대기 (최대 2초)
        /// - 살아있고 활성화된 경우 각 틱마다 damage 적용
        /// - 마지막 틱 후 DoT 목록에서 제거
        /// </summary>
        private IDisposable StartDoTWithR3(
            float damage,
            GameObject instigator,
            float flickerDuration,
            float invincibilityDuration,
            Vector3 damageDirection,
            List<TypedDamage> typedDamages,
            int amountOfRepeats,
            float durationBetweenRepeats,
            DamageType damageType,
            (DamageType damageType, GameObject instigator) key)
        {
            var tickCount = 0;
            var totalTicks = amountOfRepeats;

            // The first tick is due immediately, then one every durationBetweenRepeats seconds;
            // with 3 repeats and 1 second the ticks fall at 0, 1 and 2 s. The timer keeps running
            // while a tick waits for vulnerability, so delayed ticks can land close together.
            return Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(durationBetweenRepeats), UnityTimeProvider.Update)
                .Take(amountOfRepeats) // 정확히 amountOfRepeats 개의 틱만
                .SelectMany(_ => WaitForVulnerability()) // 무적 상태면 대기
                .Subscribe(_ =>
                {

                    // this != null uses Unity's destroyed-object check. A tick on a dead or
                    // disabled object deals nothing but still counts. base.Damage calls
                    // Health.Damage directly, not any override of Damage.
                    if (this != null && isActiveAndEnabled && CurrentHealth > 0)
                    {
                        // 지속 데미지 적용 (현재 HP에서 damage 만큼 감소)
                        applyingDotTick = true;
                        base.Damage(damage, instigator, flickerDuration, invincibilityDuration, damageDirection, typedDamages);
                        applyingDotTick = false;
                    }
                    tickCount++;
                    
                    // Drops the entries after the final tick so IsDamageOverTimeRunning reports
                    // false.
                    if (tickCount >= totalTicks)
                    {
                        activeDots.Remove(key);
                        activeDotTypes.Remove(key);
                    }
                }, result =>
                {
                    activeDots.Remove(key);
                    activeDotTypes.Remove(key);
                });
        }

        /// <summary>
        /// 무적 상태가 해제될 때까지 대기 (최대 2초, 초과 시 해당 틱 건너뜀)
        /// </summary>
        private Observable<Unit> WaitForVulnerability()
        {
            // Vulnerability is checked when the tick arrives; if damage is enabled the tick
            // proceeds at once.
            if (Invulnerable)
            {
                // 무한 대기 방지: 최대 대기 시간 설정
                return Observable.EveryUpdate()
                    .Where(_ => this != null && isActiveAndEnabled && !Invulnerable)
                    .Take(1)
                    .Timeout(TimeSpan.FromSeconds(2.0)) // 최대 대기 2초
                    .Select(_ => Unit.Default)
                    .Catch<Unit, TimeoutException>(ex => Observable.Empty<Unit>());
            }
            
            // Emits synchronously, so a vulnerable tick applies damage in the same frame.
            return Observable.Return(Unit.Default);
        }
        
        /// <summary>
        /// 모든 R3 기반 DoT 중단
        /// </summary>
        private void StopAllDamageOverTimeR3()
        {
            // Disposing stops each timer; both maps are then cleared together.
            foreach (var dot in activeDots.Values)
            {
                dot.Dispose();
            }
            activeDots.Clear();
            activeDotTypes.Clear();
        }
        
        /// <summary>
        /// DamageType 무적 상태 초기화
        /// </summary>
        private void ResetDamageTypeInvulnerability()
        {
            hasDamageTypeSpecificInvulnerability = false;
            currentInvulnerabilityDamageType = null;
        }
    }
}
