/*
 * Runs one reusable projectile from setup to deactivation. SetWeapon or SetSkill comes first,
 * because ApplyBulletData reads FromSkill and the skill's bullet stats. Initialization then caches
 * components once, applies a BulletSO and subscribes BulletFixedUpdate to fixed updates until
 * OnBulletDestroy emits. Each physics step handles screen-edge rebounds, reflecting other
 * projectiles, scale growth, spin or homing, and optional gravity, drag and Magnus forces before
 * moving the transform. Timed entries in RuntimeBulletData.actions re-run the same Apply steps
 * through chained coroutines, and a cancellable delay kills the bullet when its lifetime ends.
 * When OnBulletDestroy emits, StopAt resets the state and the object is deactivated, while cluster
 * and enemy-spawn handlers fire once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using Dradaria.SpriteAnimators;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using MyBox;
using R3;
using R3.Triggers;
using Unity.Mathematics;
using UnityEngine;

namespace TALNENIX.World {
    // 총알
    public class Bullet : MonoBehaviour {
        #region BULLET_CONSTANTS
        /// <summary>
        /// Multiplied by the squared speed in AirForceUpdate to get the drag magnitude.
        /// </summary>
        const float AIR_DRAG_COEFFICIENT = 0.005f;              // 공기저항계수
        /// <summary>
        /// Scales speed times angular speed into the sideways force built in MagnusEffectUpdate.
        /// </summary>
        const float MAGNES_COEFFICIENT = 0.005f;                // 마그누스효과 계수
        /// <summary>
        /// Seconds that must accumulate after a screen-edge rebound before BulletFixedUpdate lets
        /// another rebound trigger.
        /// </summary>
        const float REBOUND_REPEAT_RATE = 0.02f;                // 총알 리바운드 재발동 딜레이
        /// <summary>
        /// Size of the explosion overlap buffer, so one explosion reports at most this many
        /// colliders.
        /// </summary>
        const int EXPLOSION_NUM = 100;                          // 폭발 사이즈
        #endregion
        
        /// <summary>
        /// Awake's subscriber stops and deactivates the bullet when this emits. The fixed-update,
        /// auto-cluster and invulnerability streams end on it, and the cluster-on-destroy and
        /// enemy-spawn handlers each take one emission.
        /// </summary>
        public R3.Subject<R3.Unit> OnBulletDestroy { get; } = new R3.Subject<R3.Unit>();
        
        #region BULLET_PROPERTIES
        /// <summary>
        /// Starts as the data's timeToLive and can be replaced by an action; each change restarts
        /// the kill delay from that moment.
        /// </summary>
        public float LifeTime;                                  // 수명
        [Tooltip("the model to rotate")]
        public GameObject model;                                // 보일 모델
        /// <summary>
        /// Resolved once by InitializeDamageOnTouchEvent. Explosions, ricochet casts, homing and
        /// reflection read its TargetLayerMask.
        /// </summary>
        public BulletDamageOnTouch TargetDamageOnTouch { get; private set; }            // 대상에게 손해를 끼침

        /// <summary>
        /// Added to the GameObject on demand by ApplyBulletCluster when cluster data names a
        /// bullet.
        /// </summary>
        public BulletCluster cluster;                           // 클러스터
        public BulletLaser laser;                               // 레이저
        
        float _speed;                                           // 속도
        float _acceleration;                                    // 가속도
        float _angularSpeed;                                    // 각속도
        float _angularSpeedAcceleration;                        // 각속도 가속도
        float _scale;                                           // 스케일
        float _scaleAcceleration;                               // 스케일 가속도

        /// <summary>
        /// Zero disables OnExplosion. The radius used there is this value times the x scale.
        /// </summary>
        float _explosionRange;                                  // 폭발 범위
        
        /// <summary>
        /// Units per second, integrated into the position on every fixed step and the source of
        /// _facingDirection.
        /// </summary>
        Vector3 _currentVelocity;                               // 현재 속도
        Vector3 _gravityForce;                                  // 현재 중력 상태
        Vector3 _airDragForce;                                  // 현재 저항 상태
        Vector3 _magnusForce;                                   // 현재 마그누스 상태

        [Tooltip("the initial delay during which the projectile can't be destroyed")]
        public float initialInvulnerabilityDuration;            // 초기 무적 시간
        [Tooltip("should the projectile damage its owner?")]
        public bool damageOwner;                                // 소유자에게 피해를 주는가?
        public Animator bulletAnimator;                         // 애니메이터
        public SpriteAnimator bulletSpriteAnimator;             // 스프라이트 애니메이터

        Vector3 _reflectedDirection;                            // 반사된 방향
        
        /// <summary>
        /// Decremented once per OnRicochet call; while it is zero or less, target hits do not
        /// redirect the bullet.
        /// </summary>
        int _remainRicochet;                                    // 남은 튕김 횟수
        /// <summary>
        /// Gates the screen-edge check in BulletFixedUpdate and is decremented by OnRebound.
        /// </summary>
        int _remainRebounds;                                    // 남은 화면 모서리 반사 횟수

        /// <summary>
        /// Set by SetClustered for split bullets. It blocks the skill's bonus pierce, ricochet and
        /// rebound and the skill pattern's actions, and it switches the scale multiplier to the
        /// cluster scale.
        /// </summary>
        bool _hasClustered;

        /// <summary>
        /// Cleared at the start of each UpdatePhysics call, then summed from the gravity, drag and
        /// Magnus terms.
        /// </summary>
        Vector3 _physicsForce;                                  // 힘

        bool _initializedFeedbacks;                             // Feedback 초기화 상태
        
        Character _owner;                                       // 소유자
        
        BulletHealth _health;                                   // 생명력
        /// <summary>
        /// Becomes true only when a BulletDamageOnTouch is found, so a missing component is
        /// searched for again on the next call.
        /// </summary>
        bool _damageOnTouchBinded;                              // damageOnTouch 바인딩 상태

        Collider2D _collider2D;                                 // 2D 충돌체
        /// <summary>
        /// Trigger flag captured once from the prefab collider. StopAt clears isTrigger and
        /// Initialization restores it from here.
        /// </summary>
        bool _colliderIsTrigger;
        bool _isCached;                                         // 캐시 여부

        BulletActionData _currentAction;                        // 현재 수행 중인 Action
        int _currentActionIdx;                                  // 현재 행동 index
        bool _stopAction;                                       // 행동 정지
        
        /// <summary>
        /// Points back into the screen from the edge crossed, and is zero while the bullet is
        /// inside the view.
        /// </summary>
        Vector3 _screenWallContactNormal;                       // 화면 벽과의 법선
        float _lapseFromLastRebound;                            // 마지막 rebound 이후 경과 시간
        Health _colliderHealth;                                 // 충돌 대상의 체력

        bool _isHoming;                                         // 유도탄
        float _homingAngularSpeed;                              // 유도 감도
        float _homingSearchAngle;                               // 유도 검색범위
        /// <summary>
        /// Set by StopAt and cleared by ApplyBulletData and SetDirection. It filters the
        /// fixed-update and timer streams and stops the contact handlers.
        /// </summary>
        bool _isStopped;                                        // 운동정지

        /// <summary>
        /// Allocated once in CachingComponents and reused by each explosion query, so the query
        /// itself does not allocate.
        /// </summary>
        Collider2D[] _explosionBuffer;                          // 범위 검색에 사용되는 버퍼
        
        /// <summary>
        /// Replaced on every Initialization so a reused bullet never steps twice per fixed update.
        /// </summary>
        IDisposable _disposableFixedUpdate;
        IDisposable _disposableClusterRoutine;                  // 자동 클러스터 실행 루틴
        /// <summary>
        /// One-shot split on destroy; replaced each time cluster data is applied, so only the
        /// latest data splits.
        /// </summary>
        IDisposable _disposableClusterOnDestroy;
        /// <summary>
        /// Cancelled and replaced whenever the lifetime restarts, and cancelled in StopAt and
        /// OnDestroy so an old delay cannot kill a reused bullet.
        /// </summary>
        CancellationTokenSource _cancellationLifeTimeTokenSource;

        Collider2D[] _reflectionColliders;                      // 범위를 검색하는 버퍼
        /// <summary>
        /// Holds this bullet and every projectile already reflected during the current check, so
        /// none is turned twice in one step.
        /// </summary>
        List<GameObject> _reflectionIgnoredGameObjects;         // 반사대상 필터
        const int MAX_REFLECTION_COLLIDERS = 10;                // 반사 범위 최대중첩
        #endregion

        #region BULLET_INFORMATION
        // PublicProperty
        public Camera MainCam { 
            get {
            // The cached camera is static and shared by all bullets; it is looked up again only
            // when it has been destroyed or disabled.
            if (!_mainCam || !_mainCam.isActiveAndEnabled) {
                _mainCam = Camera.main;
            }
            return _mainCam;
        }}                       // 카메라
        
        /// <summary>
        /// Needs a BulletHealth component, whose hit points ApplyBulletBehavior sets.
        /// </summary>
        public bool IsAlive => _health.CurrentHealth > 0; // 총알이 활성화 되어 있는가?
        
        /// <summary>
        /// Passed to ApplyBulletUpgrade in SetSkill, so it has to be assigned before SetSkill.
        /// </summary>
        public int Idx { get; set; }

        public Weapon FromWeapon { get; private set; }               // 어디에서 발사된 것인가? ( 무기 )
        public HeroSkill FromSkill { get; private set; }             // 어디에서 발사된 것인가? ( 스킬 )
        static Camera _mainCam;
        /// <summary>
        /// Rebuilt from the BulletSO by every ApplyBulletData and set to null by StopAt; the
        /// fixed-step code reads it without a null check.
        /// </summary>
        public RuntimeBulletData RuntimeBulletData { get; private set; } // bullet 실제 사용되는 데이터
        /// <summary>
        /// Built by SetSkill and read by the Additional and scale properties below; weapon bullets
        /// never fill it.
        /// </summary>
        TALNENIX.Model.RuntimeStatsContainer _runtimeBulletStats;

        // 실제 모습에 영향을 주는 것은 아닌 부수적 데이터들
        public Vector3 CurrentVelocity {
            get => _currentVelocity;
            set => _currentVelocity = value;
        }
        /// <summary>
        /// Filled by ApplyDamage with the same minimum and maximum, so the damage has no random
        /// range.
        /// </summary>
        public Damage BaseDamage { get; } = new Damage();       // 기본 데미지 정보
        public float BaseDamageAmount { get; set; }             // 기본 데미지
        public float CriticalRate { get; set; }                 // 속한 Skill치명타 확률
        public float CriticalRateMultiplier { get; set; }       // Skill의 치명타 배율
        public float DropRateBonus { get; private set; }        // 속한 Skill 아이템 드랍률 보너스

        /// <summary>
        /// A missing record gives no bonus. The value is cast to int, which truncates, so 2.7
        /// becomes 2.
        /// </summary>
        public int AdditionalPierce => _runtimeBulletStats.Records.TryGetValue(TALNENIX.Common.Constant.SkillStat.ADDITIONAL_PIERCE_DEF_ID, out var record) ? (int)record.GetValue(null) : 0;
        public int AdditionalRicochet => _runtimeBulletStats.Records.TryGetValue(TALNENIX.Common.Constant.SkillStat.ADDITIONAL_RICOCHET_DEF_ID, out var record) ? (int)record.GetValue(null) : 0;
        public int AdditionalRebound => _runtimeBulletStats.Records.TryGetValue(TALNENIX.Common.Constant.SkillStat.ADDITIONAL_REBOUND_DEF_ID, out var record) ? (int)record.GetValue(null) : 0;
        /// <summary>
        /// Uses the indexer rather than TryGetValue, so this record must exist in the skill's
        /// stats.
        /// </summary>
        public float BulletScale => _runtimeBulletStats.Records[TALNENIX.Common.Constant.SkillStat.BULLET_SCALE_DEF_ID].GetValue(null);
        public float BulletClusterScale => _runtimeBulletStats.Records[TALNENIX.Common.Constant.SkillStat.BULLET_CLUSTER_SCALE_DEF_ID].GetValue(null);
        #endregion

        #region BULLET_INIT

        /// <summary>
        /// Builds fresh runtime data from the asset, restarts the lifetime kill, then applies
        /// behavior, explosion, movement, cluster, laser and enemy spawn before starting any
        /// actions.
        /// </summary>
        void ApplyBulletData(BulletSO bulletData) {
            RuntimeBulletData = new RuntimeBulletData(bulletData);

            _isStopped = false;

            // LifeTime 설정
            LifeTime = RuntimeBulletData.timeToLive;
            
            // Cancelling the old token ends an earlier kill delay, so a bullet reused from before
            // is not killed on its former schedule.
            _cancellationLifeTimeTokenSource?.Cancel();
            _cancellationLifeTimeTokenSource?.Dispose();
            _cancellationLifeTimeTokenSource = null;
            _cancellationLifeTimeTokenSource = new CancellationTokenSource();
            // Calling the async method starts the delay at once; the enumerator returned by
            // ToCoroutine is not iterated here.
            SetDelayKillRoutine(LifeTime, _cancellationLifeTimeTokenSource).ToCoroutine();

            // 행동 강성
            ApplyBulletBehavior(RuntimeBulletData.behavior);

            // 폭발 강성
            ApplyBulletExplosion(RuntimeBulletData.explosion);

            // 움직임 강성
            ApplyBulletMovement(RuntimeBulletData.movement, true);

            // 클러스터 강성
            ApplyBulletCluster(RuntimeBulletData.cluster);

            // 레이저 강성
            ApplyBulletLaser(RuntimeBulletData.laser);

            // 생성 강성
            ApplyEnemySpawn(RuntimeBulletData.enemySpawn);

            // 데이터에 액션이 들어있다면 액션까지 초기화
            if (FromSkill && !_hasClustered) {
                HeroSkill heroSkill = FromSkill;
                if (heroSkill.Pattern.bulletActions != null && heroSkill.Pattern.bulletActions.Length > 0) {
                    RuntimeBulletData.actions = RuntimeBulletData.actions
                        .Concat(heroSkill.Pattern.bulletActions)
                        .ToList();
                    StartBulletAction();
                    // Returning here stops the check below from starting the same chain a second
                    // time.
                    return;
                }
            }
            
            // 기존 액션 적용(패턴 강화)
            if (RuntimeBulletData.actions.Count > 0) {
                StartBulletAction();
            }
        }
        #endregion


        #region BULLET_UPDATE_PROPERTIES
        /// <summary>
        /// Copies invincibility, damage over time and knockback settings into the damage component.
        /// It does nothing when there is no such component. The repeat interval always comes from
        /// the constant, not from the data.
        /// </summary>
        public void ApplyBulletGamePlay(BulletPlayData bulletGamePlay) {
            if (TargetDamageOnTouch) {
                TargetDamageOnTouch.InvincibilityDuration = bulletGamePlay.invincibilityDuration;
                TargetDamageOnTouch.DamageDirectionMode = bulletGamePlay.damageDirectionStyle;
                
                TargetDamageOnTouch.RepeatDamageOverTime = bulletGamePlay.damageOverTime;
                TargetDamageOnTouch.AmountOfRepeats = bulletGamePlay.amountOfRepeats;
                TargetDamageOnTouch.DurationBetweenRepeats = Constant.Battle.DOT_DURATION_BETWEEN_REPEATS;
                
                TargetDamageOnTouch.DamageCausedKnockbackType = bulletGamePlay.knockbackStyle;
                TargetDamageOnTouch.DamageCausedKnockbackDirection = bulletGamePlay.knockbackDirectionStyles;
                TargetDamageOnTouch.DamageCausedKnockbackForce = bulletGamePlay.knockbackForce;
            }
        }

        // 행동 강성 적용
        void ApplyBulletBehavior(BulletBehaviorData bulletBehavior) {
            // Without a BulletHealth component, the raw ricochet and rebound counts are used and
            // the skill bonuses are never added.
            int ricochet = bulletBehavior.ricochet;
            int rebounds = bulletBehavior.rebounds;
            
            // bullet health
            if (_health) {
                int pierce;
                bool canAdditional = FromSkill != null && !_hasClustered;
                pierce = bulletBehavior.pierce + (canAdditional ? AdditionalPierce : 0);
                ricochet = bulletBehavior.ricochet + (canAdditional ? AdditionalRicochet : 0);
                rebounds = bulletBehavior.rebounds + (canAdditional ? AdditionalRebound : 0);
                
                // The bullet survives one hit per remaining pierce, rebound or ricochet use,
                // whichever count is largest. For example, pierce 1 plus a bonus of 1 gives 2,
                // ricochet is 0 and rebounds is 3, so hp is 1 plus 3, which is 4.
                int hp = 1 + Math.Max(pierce, Math.Max(rebounds, ricochet));
                _health.SetHealth(hp);
            }

            // ricochet
            _remainRicochet = ricochet;

            // rebounds
            _remainRebounds = rebounds;
            // Clearing the normal and reopening the rebound gate stops a stale contact from firing
            // after the data changes.
            _screenWallContactNormal = Vector3.zero;
            _validToRebound = true;
        }

        // 폭발 강성 적용
        void ApplyBulletExplosion(BulletExplosionData bulletExplosion) {
            // Zero or negative ranges are stored as 0, which turns the explosion off.
            if (bulletExplosion.explosionRange > 0.0f) {
                _explosionRange = bulletExplosion.explosionRange;
            } else {
                _explosionRange = 0.0f;
            }
        }

        // 움직임 강성 적용
        void ApplyBulletMovement(BulletMovementData bulletMovement, bool preserveRotation = false) {
            // 다른 property 설정
            _speed = bulletMovement.speed;
            // The jitter is uniform within plus or minus speedRandomness. Speed 100 with
            // randomness 10 lands between 90 and 110.
            float speedRandomness = bulletMovement.speedRandomness;
            if (speedRandomness > 0.0f) {
                _speed += UnityEngine.Random.Range(-speedRandomness, speedRandomness);
            }

            // Velocity is taken from the facing direction held at this point. The rotation reset
            // further down sets the velocity again from the new facing direction.
            _currentVelocity = _facingDirection * _speed;

            // _speed and _acceleration are tracked apart from the velocity. _speed feeds
            // SetDirection and the velocity reset below.
            _acceleration = bulletMovement.speedAcceleration;
            _angularSpeed = bulletMovement.angularSpeed;
            _angularSpeedAcceleration = bulletMovement.angularSpeedAcceleration;
            _isHoming = bulletMovement.isHoming;
            _homingAngularSpeed = bulletMovement.homingAngularSpeed;
            _homingSearchAngle = bulletMovement.homingSearchAngle;
            
            _scale = bulletMovement.scale;
            // Skill bullets scale by the skill's stat, and split bullets use the cluster stat
            // instead. A data scale of 1.5 with a cluster scale of 0.5 gives 0.75.
            if (FromSkill) {
                if (_hasClustered) {
                    _scale *= BulletClusterScale;
                } else {
                    _scale *= BulletScale;
                }
            }

            transform.localScale = new Vector3(_scale, _scale, _scale);
            _scaleAcceleration = bulletMovement.scaleAcceleration;
            // This jittered angle matters only when rotation is not preserved.
            float rotation = bulletMovement.rotation;
            float rotationRandomness = bulletMovement.rotationRandomness;
            if (rotationRandomness > 0.0f) {
                rotation += UnityEngine.Random.Range(-rotationRandomness, rotationRandomness);
            }
            
            // 본체 회전 초기화
            if (!preserveRotation) {
                // The facing is rebuilt from world right turned by the data angle, so a rotation
                // of 90 points the bullet straight up.
                transform.right = Vector3.right;
                _facingDirection = Quaternion.Euler(0, 0, rotation) * Vector3.right;
                _currentVelocity = _facingDirection * _speed;
            }
            
            // 모델 회전 초기화
            if (bulletMovement.spriteRandomRotation) {
                // Turns only the visual model about z. Movement and the transform's facing are
                // unchanged.
                float randomRotation = UnityEngine.Random.Range(0f, 360f);
                model.transform.rotation =
                    quaternion.Euler(0, 0, randomRotation);
            }
        }

        // cluster 강성 적용
        public void ApplyBulletCluster(BulletClusterData cluster) {
            // Without a cluster bullet in the data, both the timer and the on-destroy split are
            // left unchanged.
            if (cluster.bullet) {
                if (this.cluster == null) {
                    this.cluster = gameObject.GetOrAddComponent<BulletCluster>();
                }

                // The timer fires first after autoTime and then every autoTime. With 0.5 it splits
                // at 0.5, 1.0, 1.5 and so on, skipping ticks while the bullet is stopped and
                // ending on destroy.
                if (cluster.autoTime > 0.0f) {
                    _disposableClusterRoutine?.Dispose();
                    TimeSpan timeSpan = TimeSpan.FromSeconds(cluster.autoTime);
                    _disposableClusterRoutine = Observable.Timer(timeSpan, timeSpan)
                        .TakeUntil(OnBulletDestroy)
                        .Where(_ => _isStopped == false)
                        .Subscribe(_ => OnCluster(cluster))
                        .AddTo(this);
                }
                // A bullet with cluster data also splits once when it is destroyed. Each call to
                // this method replaces the earlier one-shot subscription.
                _disposableClusterOnDestroy?.Dispose();
                _disposableClusterOnDestroy = OnBulletDestroy
                    .AsObservable()
                    .Take(1)
                    .Subscribe(_ => {
                        OnCluster(cluster);
                    })
                    .AddTo(this);
            }
        }

        // laser 강성 적용
        public void ApplyBulletLaser(BulletLaserData laserData) {
            if (laser != null) {
                laser.ApplyBulletLaserData(laserData);
            }
        }

        // enemySpawn 강성 적용
        void ApplyEnemySpawn(BulletEnemySpawnData enemySpawnData) {
            // Subscribes once per ApplyBulletData. When OnBulletDestroy next emits, count enemies
            // appear at the bullet's position.
            if (enemySpawnData.enemyData && enemySpawnData.count > 0) {
                OnBulletDestroy
                    .AsObservable()
                    .Take(1)
                    .Subscribe(_ => {
                        OnEnemySpawn(enemySpawnData);
                    });
            }
        }
        #endregion

        #region BULLET_ACTION
        // 어떤 행동도 하지 않는 bullet일 경우 작동 종료해야함
        void StartBulletAction() {
            // An empty list starts no coroutine, so the data values applied in ApplyBulletData
            // stay in force.
            if (RuntimeBulletData.actions.Count == 0) {
                return;
            }
            
            _currentActionIdx = 0;
            _currentAction = RuntimeBulletData.actions[_currentActionIdx];

            // Even the first action waits for its own activationTime.
            StartCoroutine(ApplyBulletAction(_currentAction.activationTime));
        }

        // 총알 행동 강성 적용
        IEnumerator ApplyBulletAction(float activationTime) {
            // Each action waits its activationTime after the previous one was applied. It then
            // merges bulletValue into the runtime data, re-applies every section except enemy
            // spawn, and starts the next action as a new coroutine.
            if (activationTime > 0.0f) {
                yield return new WaitForSeconds(activationTime);
            }

            BulletDataForAction bulletValue = _currentAction.bulletValue;
            // A positive lifeTime restarts the kill timer from now. An action applied at 1 s with
            // lifeTime 2 kills the bullet at 3 s, whatever the original lifetime was.
            if (bulletValue.lifeTime > 0.0f) {
                LifeTime = bulletValue.lifeTime;
                _cancellationLifeTimeTokenSource?.Cancel();
                _cancellationLifeTimeTokenSource?.Dispose();
                _cancellationLifeTimeTokenSource = null;
                _cancellationLifeTimeTokenSource = new CancellationTokenSource();
                SetDelayKillRoutine(LifeTime, _cancellationLifeTimeTokenSource).ToCoroutine();
            }
            // 다른 bullet Data 설정
            RuntimeBulletData.ApplyBulletValue(bulletValue);

            ApplyBulletBehavior(RuntimeBulletData.behavior);
            ApplyBulletExplosion(RuntimeBulletData.explosion);
            // Each action decides whether its new data rotation replaces the current facing.
            ApplyBulletMovement(RuntimeBulletData.movement, _currentAction.preserveRotation);
            ApplyBulletCluster(RuntimeBulletData.cluster);
            ApplyBulletLaser(RuntimeBulletData.laser);

            DetermineNextAction();
            
            // The chain ends once the next index runs past the last action.
            if (_stopAction || _currentAction == null) {
                yield break;
            }
            
            StartCoroutine(ApplyBulletAction(_currentAction.activationTime));
        }

        async UniTask SetDelayKillRoutine(float lifeTime, CancellationTokenSource cancellationTokenSource) {
            // Cancelling the token ends the wait without reaching the kill below. On expiry,
            // air-contact handling runs first, which can explode the bullet, and then Kill.
            await UniTask.Delay(TimeSpan.FromSeconds(lifeTime), cancellationToken: cancellationTokenSource.Token);
            if (cancellationTokenSource.IsCancellationRequested) {
                return;
            }
            OnAirContact();
            Kill();
        }

        // 다음 액션 지정
        void DetermineNextAction() {
            // A non-negative nextActionID other than the current index jumps; anything else
            // advances by one. With 3 actions, action 0 with next 2 jumps to 2, and action 2 with
            // next -1 moves to 3, which stops the chain.
            if (_currentAction.nextActionID >= 0 && _currentAction.nextActionID != _currentActionIdx) {
                _currentActionIdx = _currentAction.nextActionID;
            } else {
                ++_currentActionIdx;
            }

            if (_currentActionIdx >= RuntimeBulletData.actions.Count) {
                _stopAction = true;
                _currentAction = null;
            } else {
                _currentAction = RuntimeBulletData.actions[_currentActionIdx];
                _stopAction = false;
            }
        }
        #endregion

        #region UNITY_CALL_BACKS
        void Awake() {
            // This subscription lives as long as the component and is the single place that stops
            // and deactivates the bullet when it ends.
            OnBulletDestroy.Subscribe(_ => {
                StopAt();
                gameObject.SetActive(false); 
            }).AddTo(this);
        }

        public void Initialization(BulletSO bulletData) {
            // Each call resets the bullet for reuse: animations restart, components and buffers
            // are cached once, the collider comes back from its stopped state, and the data is
            // applied. Damage is enabled only after the data is in place, and then the physics
            // stream and owner invulnerability start.
            PlayBulletAnimation();
            CachingComponents();
            InitializeFeedbacks();
            
            // StopAt disabled the collider and cleared its trigger flag, so both are restored
            // here.
            if (_collider2D) {
                _collider2D.enabled = true;
                _collider2D.isTrigger = _colliderIsTrigger;
            }
            
            ApplyBulletData(bulletData);
            
            if (TargetDamageOnTouch) {
                TargetDamageOnTouch.enabled = true;
            }
            
            // Disposing the previous subscription keeps a reused bullet to one step per fixed
            // update.
            _disposableFixedUpdate?.Dispose();
            _disposableFixedUpdate = this.FixedUpdateAsObservable()
                .TakeUntil(OnBulletDestroy)
                .Where(_ => _isStopped == false)
                .Subscribe(_ => BulletFixedUpdate())
                .AddTo(this);
            
            RegisterInitialInvulnerable();
        }

        // 여기에는 물리적 작용으로 인해 발생하는 foundComponent을 계산하는 로직만을 제한한다.
        void BulletFixedUpdate() {
            // check rebound/reflect?rebound 필요 컨택 여부
            if(_validToRebound && _remainRebounds > 0
                && CheckContactScreenWall()) {
                OnScreenWallContact();
                _validToRebound = false;
                _lapseFromLastRebound = 0.0f;
            }
            // After a rebound, the gate reopens once the accumulated time exceeds
            // REBOUND_REPEAT_RATE. With a fixed step of 0.02, the rebound step leaves 0.02, which
            // is not greater, so the gate reopens on the next step at 0.04.
            if(!_validToRebound) {
                _lapseFromLastRebound += Time.fixedDeltaTime;
                if(_lapseFromLastRebound > REBOUND_REPEAT_RATE) {
                    _lapseFromLastRebound = 0.0f;
                    _validToRebound = true;
                }
            }

            // The reflection chance is rolled on every physics step, not once per contact.
            if(RuntimeBulletData.reflect != null && RuntimeBulletData.reflect.canReflect) {
                CheckReflection();
            }

            // 크기 갱신
            UpdateScale();

            // 각속도 갱신
            UpdateAngular();

            // 이동 처리 + 포지션 갱신
            UpdateMovement();

            RotateToFacingDirection();
        }

        void RegisterInitialInvulnerable() {
            // Only weapon bullets take part. The weapon owner is ignored at once, and after
            // initialInvulnerabilityDuration it becomes hittable again only when damageOwner is
            // set.
            if (TargetDamageOnTouch == null) {
                return;
            }

            if (FromWeapon == null) {
                return;
            }

            TargetDamageOnTouch.ClearIgnoreList(); 
            TargetDamageOnTouch.IgnoreGameObject(FromWeapon.Owner.gameObject);
            
            Observable.Timer(TimeSpan.FromSeconds(initialInvulnerabilityDuration))
                .TakeUntil(OnBulletDestroy)
                .Where(_ => _isStopped == false)
                .Subscribe(
                    _ => {
                        if (damageOwner) {
                            TargetDamageOnTouch.StopIgnoringObject(FromWeapon.Owner.gameObject);    
                        }
                    }
                )
                .AddTo(this);
        }

        /// <summary>
        /// Restarts both animator kinds: the sprite animator from its default, and the Animator's
        /// Idle state on any layer at normalized time 0.
        /// </summary>
        void PlayBulletAnimation() {
            if (bulletSpriteAnimator) {
                bulletSpriteAnimator.SetDefaultAnimation("");
                bulletSpriteAnimator.Play();
            }

            if (bulletAnimator) {
                bulletAnimator.Play("Idle", -1, 0);
            }
        }

        void CachingComponents() {
            // Everything here runs once per component, so pooled reuse does not allocate the
            // buffers or bind the hit listener again.
            if(!_isCached) {
                _health = GetComponent<BulletHealth>();
                InitializeDamageOnTouchEvent();
                GetPhysicsComponents();
                
                _explosionBuffer = new Collider2D[EXPLOSION_NUM];

                _reflectionColliders = new Collider2D[MAX_REFLECTION_COLLIDERS];
                _reflectionIgnoredGameObjects = new();
                
                _isCached = true;
            }
        }

        public void Revive() {
            // A bullet revived before it was ever cached has not looked up its health yet, so the
            // lookup happens here.
            if (!_health) { // 일반 bullet
                _health = GetComponent<BulletHealth>();
            }
            
            if (_health) {
                _health.Revive();
            }
        }

        void InitializeFeedbacks() {
            // Each feedback player is initialized with this GameObject only once, since the flag
            // persists across reuse.
            if(_initializedFeedbacks) {
                return;
            }
            onWallContactFeedback?.Initialization(gameObject);
            onTargetContactFeedback?.Initialization(gameObject);
            onAirContactFeedback?.Initialization(gameObject);
            _initializedFeedbacks = true;
        }

        /// <summary>
        /// The hit listener is added only once. The component is left disabled so it cannot hurt
        /// anything until Initialization has applied the data.
        /// </summary>
        void InitializeDamageOnTouchEvent() {
            if (_damageOnTouchBinded) {
                return;
            }

            // damageOnTouch 초기화
            TargetDamageOnTouch = GetComponent<BulletDamageOnTouch>();
            if (TargetDamageOnTouch) {
                TargetDamageOnTouch.Initialization();
                TargetDamageOnTouch.InitializeFeedbacks();
                TargetDamageOnTouch.HitDamageableEvent.AddListener(OnTargetContact);
                _damageOnTouchBinded = true;
                TargetDamageOnTouch.enabled = false;
            }
        }

        void GetPhysicsComponents() {
            _collider2D = GetComponent<Collider2D>();
            if (_collider2D) {
                _colliderIsTrigger = _collider2D.isTrigger;
            }
        }
        #endregion

        #region BULLET_CONTACT_FUNCTION
        /// <summary>
        /// Called by the damage component's hit event. It plays the hit feedback, may explode,
        /// which kills the bullet, and then retargets if ricochets remain.
        /// </summary>
        void OnTargetContact(Health health) {
            onTargetContactFeedback?.PlayFeedbacks(transform.position);
            OnContact();
            if (_remainRicochet > 0) {
                OnRicochet(health.gameObject);
            }
        }

        /// <summary>
        /// Ignored after the bullet has stopped. Otherwise it plays the edge feedback, may explode,
        /// and bounces using the stored edge normal.
        /// </summary>
        void OnScreenWallContact() {
            if (_isStopped) {
                return;
            }
            onWallContactFeedback?.PlayFeedbacks(transform.position);
            OnContact();
            if(_remainRebounds > 0) {
                OnRebound(_screenWallContactNormal);
            }
        }

        /// <summary>
        /// Reached when the lifetime expires, so an explosive bullet detonates where it ends.
        /// </summary>
        void OnAirContact() {
            if (_isStopped) {
                return;
            }
            onAirContactFeedback?.PlayFeedbacks(transform.position);
            OnContact();
        }

        void OnContact() {
            if (_isStopped) {
                return;
            }

            // The range is read from the runtime data here, while OnExplosion checks the copy held
            // in _explosionRange.
            if (RuntimeBulletData.explosion.explosionRange > 0.0f) {
                OnExplosion();
            }
        }

        // screenWall contact event
        bool _validToRebound = true;
        void OnRebound(Vector3 normal) {
            if (_validToRebound == false) return;

            _validToRebound = false;
            float reboundSpread = RuntimeBulletData.behavior.reboundSpread;
            float reboundSpeedDelta = RuntimeBulletData.behavior.reboundSpeedDelta;

            float prevSpeed = _currentVelocity.magnitude;
            
            // The velocity is mirrored across the edge normal, then turned by a random angle
            // within plus or minus reboundSpread.
            _reflectedDirection = Vector2.Reflect(_currentVelocity, normal).MMRotate(UnityEngine.Random.Range(-reboundSpread, reboundSpread));
            
            // Speed is scaled by reboundSpeedDelta and capped at 400. Speed 300 with delta 1.5
            // gives 450, which is cut to 400.
            float newSpeed = Mathf.Min(prevSpeed * reboundSpeedDelta, 400);

            _currentVelocity = _reflectedDirection.normalized * newSpeed;
            
            RotateToFacingDirection();
            
            --_remainRebounds;
        }

        void OnRicochet(GameObject prevTarget) {
            // Collects every target-layer collider within 150 of the bullet. A zero distance makes
            // the cast a pure overlap.
            RaycastHit2D[] targets = Physics2D.CircleCastAll(transform.position, 150f, Vector2.zero, 0, TargetDamageOnTouch.TargetLayerMask);
            // The bullet is redirected toward the first hit that is not the target just struck,
            // and its speed is kept.
            if (targets.Length > 1) {
                for (int i = 0; i < targets.Length; ++i) {
                    RaycastHit2D target = targets[i];
                    if (target.transform != prevTarget.transform) {
                        float speed = _currentVelocity.magnitude;
                        _currentVelocity = ((Vector3)target.point - transform.position).normalized * speed;
                        RotateToFacingDirection();
                        break;
                    }
                }
            } else {
                _remainRicochet = 0;
            }

            // Each attempt consumes one. When no other target was found the count was zeroed
            // first, so no later hit ricochets.
            --_remainRicochet;
        }

        void OnCluster(BulletClusterData clusterData) {
            // Relies on the cluster component that ApplyBulletCluster adds before any subscription
            // can call this.
            cluster.OnCluster(clusterData, this);
        }

        void OnEnemySpawn(BulletEnemySpawnData enemySpawnData) {
            // One spawn request per count, all placed at the bullet's position at the moment it
            // ends.
            int count = enemySpawnData.count;
            for (int i = 0; i < count; ++i) {
                SpawnEnemy(enemySpawnData);
            }
        }

        void SpawnEnemy(BulletEnemySpawnData enemySpawnData) {
            RequestSpawnEnemy request = new RequestSpawnEnemy(
                enemySpawnData.enemyData.initialGuid,
                transform.position,
                0,
                true
            );
            EnemyManager.Instance.SpawnEnemy(request);
        }

        void OnExplosion() {
            // Queries target-layer colliders within range times the x scale, so range 2 at scale
            // 1.5 covers radius 3. Every collider that passes the checks and can take damage this
            // frame is hit, and then the bullet is always killed.
            if (_explosionRange <= 0) {
                return;
            }
            
            // 폭발하여 효과 출력, 충돌처리 진행
            ContactFilter2D contactFilter;
            contactFilter = new ContactFilter2D();
            contactFilter.SetLayerMask(TargetDamageOnTouch.TargetLayerMask);
            int numColliders = Physics2D.OverlapCircle(transform.position, _explosionRange * transform.localScale.x, contactFilter, _explosionBuffer);

            // Keeps the loop inside the buffer regardless of the count returned.
            numColliders = math.clamp(numColliders, 0, EXPLOSION_NUM);
            for (int i = 0; i < numColliders; i++) {
                GameObject collider = _explosionBuffer[i].gameObject;
                if (EvaluateAvailability(collider)) {
                    _colliderHealth = collider.gameObject.MMGetComponentNoAlloc<Health>();
                    if (_colliderHealth && _colliderHealth.CanTakeDamageThisFrame()) {
                        TargetDamageOnTouch.OnCollideWithExplosion(_colliderHealth);
                    }
                }
            }

            Kill();
        }

        /// <summary>
        /// Rejects the hit when this bullet is inactive, when the collider is off the target
        /// layers, or on the first frame, when Time.time is 0.
        /// </summary>
        bool EvaluateAvailability(GameObject collider) {
            // If the damageOnTouch is not enabled, we do nothing and exit
            if (!isActiveAndEnabled) {
				return false;
			}

			// If what we're colliding with is not part of the target layers, we do nothing and exit.
			if (!MMLayers.LayerInLayerMask(collider.layer, TargetDamageOnTouch.TargetLayerMask)) {
				return false;
			}
            
			// we prevent exploison contact to trigger at frame 0 because of the way massive explosions are handled and distributed between frames.
			if (Time.time == 0f) {
				return false;
			}

            return true;
		}
        #endregion

        #region BULLET_MOVEMENT_FUNCTION
        // 크기 갱신
        void UpdateScale() {
            // 변경한 스케일을 기반으로 transform 갱신
            transform.localScale = new Vector3(_scale, _scale, _scale);
            // The new scale is written before it grows, so a change appears one step later. Scale
            // 1 with acceleration 0.5 and a step of 0.02 becomes 1.01 on the next step.
            _scale += _scaleAcceleration * Time.fixedDeltaTime;
        }

        void UpdateAngular() {
            // When homing finds a target within 90 degrees of the facing, the velocity turns
            // toward it at homingAngularSpeed degrees per second, its length unchanged, and the
            // spin below is skipped for that step.
            if (_isHoming) {
                // 유도탄에 유도할 대상이 있는 경우 wallLayer도 check
                if (_homingSearchAngle <= 0.0f) {
                    // Writing the default back means a missing search angle becomes twice the
                    // homing speed for good. Speed 90 gives 180 degrees and 18 rays.
                    _homingSearchAngle = _homingAngularSpeed * 2;
                }
                var findTarget = GetTarget2D(transform.position, _facingDirection, maxDistance: 150f, maxAngle: _homingSearchAngle, numberOfRays: (int)(_homingSearchAngle / 10), target: TargetDamageOnTouch.TargetLayerMask,
                    obstacle: LayerManager.ObstaclesLayerMask);

                // 유도탄에 유도할 대상이 있는 경우 유도
                if (findTarget != null) {
                    Vector3 direction = findTarget.bounds.center - transform.position;

                    if (Vector3.Angle(direction, _facingDirection) <= 90f) {
                        // 계산하여 필요한 부분 correct
                        _currentVelocity = Vector3.RotateTowards(_currentVelocity, direction, _homingAngularSpeed *
                            Mathf.Deg2Rad * Time.deltaTime, 0.0f);
                        
                        // 다음 작동으로 안넘어가도록 Return 호출
                        return;
                    
                    }
                }
            }

            // The spin speed grows by its acceleration, then the velocity turns by that many
            // degrees per second. At 90 degrees per second and a step of 0.02, it turns 1.8
            // degrees per step.
            _angularSpeed += _angularSpeedAcceleration * Time.fixedDeltaTime;
            _currentVelocity = Quaternion.Euler(0, 0, _angularSpeed * Time.fixedDeltaTime) * _currentVelocity;
        }

        void UpdateMovement() {
            // 물리 효과 연산
            if (RuntimeBulletData.behavior.applyPhysics) {
                UpdatePhysics();
            }
            
            // 현재 오브젝트 이동
            _currentVelocity += _facingDirection * (_acceleration * Time.fixedDeltaTime);
            transform.position += _currentVelocity * Time.fixedDeltaTime;
            // Facing always follows the velocity after the move. A zero velocity normalizes to
            // zero, which leaves acceleration with no direction.
            _facingDirection = _currentVelocity.normalized;

            // 이동 처리
            _speed += _acceleration * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Forces are rebuilt from zero every step and applied once, scaled by the fixed step.
        /// </summary>
        void UpdatePhysics() {
            // 물리 효과 초기화
            _physicsForce = Vector3.zero;

            // 중력 효과 연산
            GravityForceUpdate();

            // 공기저항 효과 연산
            AirForceUpdate();
            
            // 마그누스 효과 연산
            MagnusEffectUpdate();

            // 최종적으로 갱신된 물리 저항 적용
            _currentVelocity += _physicsForce * Time.fixedDeltaTime;
        }

        void GravityForceUpdate() {
            // A constant downward acceleration, the same for every bullet.
            _gravityForce = new Vector3(0.0f, -98.0f, 0.0f);
            _physicsForce += _gravityForce;
        }

        void AirForceUpdate() {
            float currentSpeed = _currentVelocity.magnitude;
            var currentDirection = _currentVelocity.normalized;

            // Drag grows with the square of speed and acts against the motion. Speed 100 gives
            // 0.005 times 10000, which is 50 per second squared.
            var air = AIR_DRAG_COEFFICIENT * Math.Pow(currentSpeed, 2);
            _airDragForce = currentDirection * -(float)air;
            _physicsForce += _airDragForce;
        }

        void MagnusEffectUpdate() {
            float currentSpeed = _currentVelocity.magnitude;
            Vector3 currentDirection = _currentVelocity.normalized;
            // The velocity direction turned 90 degrees counter-clockwise. The sign of
            // _angularSpeed picks which side the force pushes.
            var perpendicularDir = new Vector2(-currentDirection.y, currentDirection.x);

            // Speed 100 with angular speed 90 gives 100 times 0.005 times 90, a sideways force of
            // 45.
            _magnusForce = perpendicularDir * (currentSpeed * MAGNES_COEFFICIENT * _angularSpeed);
            _physicsForce += _magnusForce;
        }
        #endregion

        #region BULLET_DIRECTION_CONTROL_FUNCTION
        Collider2D GetTarget2D(Vector3 position, Vector3 direction, float maxDistance, float maxAngle, int numberOfRays, LayerMask target, LayerMask obstacle) {
            // Rays stop at obstacles as well as targets, so a ray counts only when its first hit
            // is on a target layer, which keeps homing from locking on through walls. Each ray is
            // also drawn in red for debugging.
            LayerMask targetObstacleMask = target | obstacle;
            RaycastHit2D hitInfo;
            bool TryGetTarget(float angle) {
                hitInfo = hitInfo = MMDebug.RayCast(position,
                    Quaternion.Euler(0, 0, angle) * direction, 
                    maxDistance, 
                    targetObstacleMask, 
                    MMColors.Red, true);

                return hitInfo.collider != null && !obstacle.MMContains(hitInfo.collider.gameObject);
            }
            
            float angleInterval, startAngle;
            // With 5 rays over 90 degrees, the centre ray is cast and the other 4 sit at 22.5 and
            // 45 degrees on each side. With 4 rays, the interval is 18 and they sit at 9 and 27
            // degrees on each side.
            if (numberOfRays % 2 == 1) {
                // 홀수 개인 경우 중앙에 1개가 고정된다.
                TryGetTarget(0);
                --numberOfRays;

                angleInterval = maxAngle / numberOfRays;
                startAngle = angleInterval; // 이미 쏜 중앙을 가림
            } else {
                angleInterval = maxAngle / (numberOfRays + 1);
                startAngle = angleInterval / 2; // 중앙으로 정렬하기 위해
            }

            // Pairs are tried from the centre outward, the negative angle first, and the first
            // target hit is returned.
            for (int i = 0; i < numberOfRays / 2; i++) {
                float offsetAngle = startAngle + i * angleInterval;
                
                // 왼쪽을 검사
                if (TryGetTarget(-offsetAngle)) {
                    return hitInfo.collider;
                }

                if (TryGetTarget(offsetAngle)) {
                    return hitInfo.collider;
                }
            }

            return null;
        }

        bool CheckContactScreenWall() {
            // Viewport coordinates run from 0 to 1 across the screen. The x test comes first, so a
            // corner uses the horizontal normal. A point at x 1.02 gives a left-pointing normal,
            // back toward the screen.
            Vector3 cameraPoint = MainCam.WorldToViewportPoint(transform.position); // 좌측 하단이 0,0, 우측 상단이 1,1 기준 y가 화면범위를 초과했는지 체크

            if (cameraPoint.x >= 1 || cameraPoint.x <= 0) {
                _screenWallContactNormal = cameraPoint.x > 1 ? Vector3.left : Vector3.right;
                return true;
            }

            if (cameraPoint.y >= 1 || cameraPoint.y <= 0) {
                _screenWallContactNormal = cameraPoint.y > 1 ? Vector3.down : Vector3.up;
                return true;
            }

            _screenWallContactNormal = Vector3.zero;
            return false;
        }

        public void SetDirection(Vector2 newDirection, bool spawnerIsFacingRight = true) {
            // Resets the orientation and flip state, then aims along newDirection at the current
            // _speed. ApplyBulletMovement with preserved rotation later rebuilds the velocity from
            // this facing and the data speed.
            _isStopped = false;
            _projectileIsFacingRight = true;
            
            transform.right = Vector2.right;
            transform.up = Vector2.up;
            
            _facingDirection = newDirection.normalized;
            _currentVelocity = _facingDirection * _speed;

            RotateToFacingDirection();
        }

        void RotateToFacingDirection() {
            // Aligns the transform with the motion, then flips when the facing crosses between
            // left and right, so a sprite moving left is not drawn upside down.
            transform.right = _facingDirection.normalized;

            // flipX
            if(_facingDirection.x < 0.0f && _projectileIsFacingRight) {
                FlipX();
            }else if(_facingDirection.x >= 0.0f && !_projectileIsFacingRight) {
                FlipX();
            }
            
            // flip 시 이상한 회전 현상 수정
            if (RuntimeBulletData.movement.preserveSpriteRotation) {
                model.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }

        void FlipX() {
            // Negating up mirrors the sprite across the movement axis; the flag records which side
            // it is on now.
            transform.up = -transform.up;  // 전체 스프라이트를 뒤집기 위해 up 부호 바꿈
            _projectileIsFacingRight = !_projectileIsFacingRight;
        }
        #endregion

        #region BULLET_COMPONENT_FUNCITON
        /// <summary>
        /// Weapon bullets drop any skill source and take the weapon's attack power with no critical
        /// chance, using rate 0 and multiplier 1.
        /// </summary>
        public void SetWeapon(FireballWeapon newWeapon) {
            FromWeapon = newWeapon;
            FromSkill = null;

            if (FromWeapon) {
                _owner = FromWeapon.Owner;
            }

            InitializeDamageOnTouchEvent();

            // Weapon에서 데미지를 계산해서 넘겨주는 방식으로 변경
            BaseDamageAmount = newWeapon.attackPower;
            CriticalRate = 0;
            CriticalRateMultiplier = 1;
            ApplyDamage();
        }

        public void SetSkill(HeroSkill newSkill) {
            FromSkill = newSkill;
            FromWeapon = null;
            
            if (FromSkill) {
                // The skill's bullet stats are built per bullet, then the SkillSO patterns and
                // module upgrades for this Idx are applied. ApplyBulletData and the scale
                // properties read them, so this must happen before Initialization.
                _runtimeBulletStats = FromSkill.CreateRuntimeBulletStat();
                (FromSkill.skillSo as SkillSO).ApplyAdditionalBulletPatterns(_runtimeBulletStats);
                FromSkill.ModuleUpgrade.ApplyBulletUpgrade(_runtimeBulletStats, Idx);
                _owner = FromSkill.owner;
            }
            
            InitializeDamageOnTouchEvent();
            
            BaseDamageAmount = newSkill.Damage;
            CriticalRate = newSkill.CriticalRate;
            CriticalRateMultiplier = newSkill.CriticalRateMultiplier;
            DropRateBonus = newSkill.DropRateBonus;
            
            ApplyDamage();
            
            if (TargetDamageOnTouch) {
                TargetDamageOnTouch.SetSourceOfSkill(newSkill);
            }
        }

        public void ApplyDamage() {
            
            // Min and max are equal, so each hit deals the base amount before any critical roll.
            BaseDamage.MinDamageCaused = BaseDamageAmount;
            BaseDamage.MaxDamageCaused = BaseDamageAmount;
            BaseDamage.criticalRate = CriticalRate;
            BaseDamage.criticalMultiplier = CriticalRateMultiplier;
        }

        /// <summary>
        /// Moves the bullet to the new side. The damage component's Owner is updated, the new owner
        /// is ignored unless damageOwner is set, and the owner is passed on to the cluster.
        /// OnReflect uses this to take over projectiles.
        /// </summary>
        public void SetOwner(Character newOwner) {
            _owner = newOwner;
            if (_owner) {
                DamageOnTouch damageOnTouch = gameObject.MMGetComponentNoAlloc<DamageOnTouch>();
                if (damageOnTouch != null) {
                    damageOnTouch.Owner = _owner.gameObject;
                    if (!damageOwner) {
                        damageOnTouch.ClearIgnoreList();
                        damageOnTouch.IgnoreGameObject(_owner.gameObject);
                    }
                }

                if (cluster) {
                    cluster.SetOwner(_owner);
                }
            }
        }

        public void SetClustered() {
            // Must be called before Initialization for the cluster scale and the blocked skill
            // bonuses to take effect.
            _hasClustered = true;
        }

        public virtual Character GetOwner() {
            return _owner;
        }

        /// <summary>
        /// Runs from the Awake subscriber. It disables the collider, cancels the lifetime, zeroes
        /// the motion, drops the runtime data and disposes the physics stream, leaving the bullet
        /// inert until the next Initialization. FromSkill is not cleared here.
        /// </summary>
        void StopAt() {
            if (_collider2D != null) {
                _collider2D.enabled = false;
                _collider2D.isTrigger = false;
            }

            // 생명 종료 루틴 cancel
            _cancellationLifeTimeTokenSource?.Cancel();
            _cancellationLifeTimeTokenSource?.Dispose();
            _cancellationLifeTimeTokenSource = null;
            
            // property 초기화
            _currentVelocity = Vector2.zero;
            _angularSpeed = 0.0f;
            _angularSpeedAcceleration = 0.0f;
            _scale = 1.0f;
            _scaleAcceleration = 0.0f;
            
            _homingAngularSpeed = 0.0f;
            _isHoming = false;
            
            _currentAction = null;

            RuntimeBulletData = null;

            _isStopped = true;

            // 발사자 상태 초기화
            FromWeapon = null;
            _owner = null;
            
            if (TargetDamageOnTouch) {
                TargetDamageOnTouch.enabled = false;
            }
            
            _disposableFixedUpdate?.Dispose();
        }

        public void Kill() {
            // Health at zero or below makes repeated calls do nothing, for example an explosion
            // followed by the lifetime expiring.
            if (_health && _health.CurrentHealth > 0) {
                _health.Kill();
            }
        }
        #endregion

        #region OnDestroy
        private void OnDestroy() {
            // Cancels the pending kill, disposes the destroy subject and notifies the spawn
            // manager through its static callback.
            _cancellationLifeTimeTokenSource?.Cancel();
            _cancellationLifeTimeTokenSource?.Dispose();
            _cancellationLifeTimeTokenSource = null;
            OnBulletDestroy.Dispose();
            BulletSpawnManager.OnBulletDestroyed?.Invoke();
        }
        #endregion
        
        #region BULLET_REFLECTION
        /// <summary>
        /// Tracks which side the sprite is mirrored to; FlipX keeps it in step with transform.up.
        /// </summary>
        bool _projectileIsFacingRight = true;
        /// <summary>
        /// Unit direction of travel. It starts pointing right and is refreshed from the velocity
        /// every step.
        /// </summary>
        Vector3 _facingDirection = Vector3.right;

        void CheckReflection() {
            if (RuntimeBulletData.reflect == null || !RuntimeBulletData.reflect.canReflect || _collider2D == null) {
                return;
            }

            // The roll happens every fixed step. With reflectChance 0.3, about 30% of steps check
            // for projectiles.
            if (UnityEngine.Random.Range(0.0f, 1.0f) > RuntimeBulletData.reflect.reflectChance) {
                return;
            }
            
            _reflectionIgnoredGameObjects.Clear();
            _reflectionIgnoredGameObjects.Add(gameObject);

            // The search radius is the collider's half-width, so only projectiles overlapping the
            // bullet's horizontal extent are found.
            float distance = _collider2D.bounds.extents.x; // 거리 설정

            ContactFilter2D filter = new ContactFilter2D();
            filter.SetLayerMask(LayerManager.ProjectileLayerMask);

            // Results past MAX_REFLECTION_COLLIDERS are not returned in a single step.
            int targets = Physics2D.OverlapCircle(transform.position, distance, filter, _reflectionColliders);

            
            for (int i = 0; i < targets; ++i) {
                OnReflect(_reflectionColliders[i]);
            }
        }
        void OnReflect(Collider2D other) {
            // Skips itself, projectiles already reflected this step, non-bullets and bullets that
            // already share this owner.
            if (_reflectionIgnoredGameObjects.Contains(other.gameObject)) {
                return;
            }
            
            // 무기 반사 정보 불러옴
            Bullet otherBullet = other.gameObject.MMGetComponentNoAlloc<Bullet>();
            if (otherBullet == null) {
                return;
            }

            if (otherBullet.GetOwner() == _owner) {
                return;
            }
            
            BulletReflectData reflectData = RuntimeBulletData.reflect;
            
            // The other bullet's velocity is reversed and turned by a random angle within plus or
            // minus reflectSpread. With spread 0, (100, 0) becomes (-100, 0).
            Vector3 direction = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-reflectData.reflectSpread, reflectData.reflectSpread)) * -(otherBullet.CurrentVelocity);
            
            otherBullet.CurrentVelocity = direction;
            if (otherBullet.TargetDamageOnTouch != null) {
                // The reflected bullet now damages the enemies layer instead of its former
                // targets.
                otherBullet.TargetDamageOnTouch.TargetLayerMask = LayerManager.EnemiesLayerMask;
            }
            
            otherBullet.SetOwner(_owner);
            onTargetContactFeedback?.PlayFeedbacks(transform.position);
            _reflectionIgnoredGameObjects.Add(other.gameObject);
        }
        
        #endregion

        #region BULLET_FEEDBACK
        /// <summary>
        /// Played at the bullet's position on screen-edge contact.
        /// </summary>
        public MMF_Player onWallContactFeedback;                // 화면 모서리 충돌 feedback
        /// <summary>
        /// Played on target hits and again whenever this bullet reflects another projectile.
        /// </summary>
        public MMF_Player onTargetContactFeedback;              // 타겟과 충돌 feedback
        /// <summary>
        /// Played when the lifetime runs out, just before the kill.
        /// </summary>
        public MMF_Player onAirContactFeedback;                 // 대기와 충돌 및 소멸 feedback
        #endregion
    }
}
