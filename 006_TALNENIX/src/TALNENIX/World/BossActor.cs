/*
 * Drives a boss character on top of the TopDownEngine Character. It copies stats pushed from a
 * BaseEnemyPresenter (health, max health, speed, armour, attack power, rewards) into its Health
 * component and fields, and sends Health hits and deaths back to the presenter. Awake subscribes
 * to the presenter's streams, so enemyPresenter must already be resolved by Initialization. Each
 * frame the optional BossPhaseHandler is asked for a pattern. Movement helpers either delegate to
 * a BossAgentMovement when one is present or move the transform directly by movementSpeed, toward
 * screen-relative points around the hero computed from the main camera and the padding fields.
 */
using TALNENIX.Common;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Dradaria;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    [RequireComponent(typeof(BaseEnemyPresenter))]
    public class BossActor : Character
    {
        /// <summary>
        /// Supplies the starting reward experience and is passed along with every phase-handler
        /// request.
        /// </summary>
        public BossData bossData;

        /// <summary>
        /// Raised after each max-health change from the presenter has been applied to the Health
        /// component.
        /// </summary>
        private Subject<Unit> onMaxHealthUpdated = new Subject<Unit>();
        public Subject<Unit> OnMaxHealthUpdated => onMaxHealthUpdated;

        public bool applyDungeonDifficulty = true;

        /// <summary>
        /// Viewport insets as fractions of screen width (0 to 1): x is the left margin and y the
        /// right margin; IsInCameraView rejects points outside them, and HERO_LEFT and HERO_RIGHT
        /// measure from the inset edges.
        /// </summary>
        public Vector2 horizontalPadding = new Vector2(0f, 0f);
        /// <summary>
        /// x is the bottom margin and y the top margin for IsInCameraView, while HERO_UP and
        /// HERO_DOWN both read only y.
        /// </summary>
        public Vector2 verticalPadding = new Vector2(0f, 0f);

        public BossPhaseHandler phaseHandler;
        protected LootActor lootActor;
        protected ExpLootActor expLootActor;

        /// <summary>
        /// Copies of presenter values; movementSpeed is the base for every transform-driven move,
        /// scaled by each caller's speed factor.
        /// </summary>
        protected float attackPower;
        protected float rewardExp;
        protected float dropRateBonus;
        protected float movementSpeed;
        protected HeroActor hero;
        protected Camera mainCam;
        protected BaseEnemyPresenter enemyPresenter;
        public BaseEnemyPresenter EnemyPresenter => enemyPresenter;
        
        protected BossAgentMovement bossAgentMovement;
        public float AttackPower => attackPower;
        public float MovementSpeed => movementSpeed;
        public float GetMovementSpeed() => movementSpeed;

        /// <summary>
        /// Point straight above the hero, halfway between the hero and the padded top edge of the
        /// view. camZ is the camera's distance to the z=0 plane, so ViewportToWorldPoint lands on
        /// that plane. Example: hero at y=2 with the padded top edge at y=10 gives half height 4
        /// and a result of (heroX, 6, 0).
        /// </summary>
        private Vector3 HERO_UP
        {
            get
            {
                var camZ = -mainCam.transform.position.z;
                var topRightCorner =
                    mainCam.ViewportToWorldPoint(new Vector3(1f - horizontalPadding.y, 1f - verticalPadding.y, camZ));
                var heroPosition = hero.transform.position;
                var halfScreenHeight = Mathf.Abs(topRightCorner.y - heroPosition.y) * 0.5f;
                return new Vector3(heroPosition.x, heroPosition.y + halfScreenHeight, 0);
            }
        }

        /// <summary>
        /// Mirror of HERO_UP toward the padded bottom edge: hero at y=2 and bottom edge at y=-6
        /// give (heroX, -2, 0).
        /// </summary>
        private Vector3 HERO_DOWN
        {
            get
            {
                var camZ = -mainCam.transform.position.z;
                var bottomLeftCorner =
                    mainCam.ViewportToWorldPoint(new Vector3(horizontalPadding.x, verticalPadding.y, camZ));
                var heroPosition = hero.transform.position;
                var halfScreenHeight = Mathf.Abs(heroPosition.y - bottomLeftCorner.y) * 0.5f;
                return new Vector3(heroPosition.x, heroPosition.y - halfScreenHeight, 0);
            }
        }

        /// <summary>
        /// Halfway between the hero and the padded right edge, at the hero's height: hero x=0 and
        /// right edge x=8 give (4, heroY, 0).
        /// </summary>
        private Vector3 HERO_RIGHT
        {
            get
            {
                var camZ = -mainCam.transform.position.z;
                var topRightCorner =
                    mainCam.ViewportToWorldPoint(new Vector3(1f - horizontalPadding.y, 1f - verticalPadding.y, camZ));
                var heroPosition = hero.transform.position;
                var halfScreenWidth = Mathf.Abs(topRightCorner.x - heroPosition.x) * 0.5f;
                return new Vector3(heroPosition.x + halfScreenWidth, heroPosition.y, 0f);
            }
        }

        /// <summary>
        /// Halfway toward the padded left edge, mirroring HERO_RIGHT.
        /// </summary>
        private Vector3 HERO_LEFT
        {
            get
            {
                var camZ = -mainCam.transform.position.z;
                var bottomLeftCorner =
                    mainCam.ViewportToWorldPoint(new Vector3(horizontalPadding.x, verticalPadding.y, camZ));
                var heroPosition = hero.transform.position;
                var halfScreenWidth = Mathf.Abs(heroPosition.x - bottomLeftCorner.x) * 0.5f;
                return new Vector3(heroPosition.x - halfScreenWidth, heroPosition.y, 0f);
            }
        }

        /// <summary>
        /// Builds the condition state machine, then resolves the Health, loot, presenter and
        /// agent-movement components from this object only when they are still unassigned, so
        /// references set in the inspector are kept. The hero comes from HeroManager and the camera
        /// from Camera.main. The phase handler is initialised last because it receives the resolved
        /// presenter.
        /// </summary>
        protected override void Initialization()
        {
            ConditionState = new MMStateMachine<CharacterStates.CharacterConditions>(gameObject, true);

            if (CharacterHealth == null)
            {
                CharacterHealth = gameObject.GetComponent<Health>();
            }

            // Starting value only; the presenter's RewardExp stream overwrites it once subscribed.
            rewardExp = bossData.rewardEXP;

            if (lootActor == null)
            {
                lootActor = GetComponent<LootActor>();
            }

            if (expLootActor == null)
            {
                expLootActor = GetComponent<ExpLootActor>();
            }

            if (enemyPresenter == null)
            {
                enemyPresenter = GetComponent<BaseEnemyPresenter>();
            }

            if (bossAgentMovement == null)
            {
                bossAgentMovement = GetComponent<BossAgentMovement>();
            }

            hero = MMSingleton<HeroManager>.Instance.Hero;

            mainCam = Camera.main;
            if(phaseHandler != null)
            {
                phaseHandler.Initialization(this, enemyPresenter);
            }
        }

        /// <summary>
        /// If enemyPresenter is still null when base.Awake returns, no presenter stream is observed
        /// at all.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            SubscribePresenterEvents();
        }

        /// <summary>
        /// The Health callbacks are hooked here and unhooked in OnDisable as a pair, so enabling
        /// the boss again never registers them twice. Neither override calls the base Character
        /// version.
        /// </summary>
        protected override void OnEnable()
        {
            if (CharacterHealth == null) return;
            CharacterHealth.OnHit += OnHealthHit;
            CharacterHealth.OnDeath += OnHealthDeath;
        }

        protected override void OnDisable()
        {
            if (CharacterHealth == null) return;
            CharacterHealth.OnHit -= OnHealthHit;
            CharacterHealth.OnDeath -= OnHealthDeath;
        }

        /// <summary>
        /// Each subscription is tied to this component's lifetime through AddTo, so destroying the
        /// boss disposes it. All presenter stat changes reach Health or the local fields through
        /// these handlers.
        /// </summary>
        private void SubscribePresenterEvents()
        {
            if (enemyPresenter == null) return;

            enemyPresenter.OnSpawn.AsObservable().Subscribe(_ => OnSpawnEvent()).AddTo(this);
            enemyPresenter.OnDeath.AsObservable().Subscribe(_ => OnDeathEvent()).AddTo(this);
            enemyPresenter.MaxHealth.AsObservable().Subscribe(OnMaxHealthUpdate).AddTo(this);
            enemyPresenter.Health.AsObservable().Subscribe(OnHealthUpdate).AddTo(this);
            enemyPresenter.MovementSpeed.AsObservable().Subscribe(OnMovementSpeedUpdate).AddTo(this);
            enemyPresenter.Armour.AsObservable().Subscribe(OnArmourUpdate).AddTo(this);
            enemyPresenter.AttackPower.AsObservable().Subscribe(value => attackPower = value).AddTo(this);
            enemyPresenter.RewardExp.AsObservable().Subscribe(value => rewardExp = value).AddTo(this);
            enemyPresenter.DropRateBonus.AsObservable().Subscribe(OnDropRateBonusChanged).AddTo(this);
            enemyPresenter.OnDamage.AsObservable().Subscribe(OnDamage).AddTo(this);
        }

        /// <summary>
        /// Phase selection runs after the engine's own per-frame character update.
        /// </summary>
        protected override void EveryFrame()
        {
            base.EveryFrame();
            UpdatePhaseHandler();
        }

        /// <summary>
        /// Sends a non-interrupting pattern request every frame with current and maximum health.
        /// Nothing is sent while the handler is missing, disabled or not yet initialised.
        /// </summary>
        private void UpdatePhaseHandler()
        {
            if (phaseHandler != null)
            {
                if(!phaseHandler.enabled) return;
                if(!phaseHandler.Initialized) return;
                
                RequestBossPattern request = new RequestBossPattern();
                request.BossData = bossData;
                request.Health = CharacterHealth.CurrentHealth;
                request.MaxHealth = CharacterHealth.MaximumHealth;
                request.CanInterrupt = false;
                phaseHandler.RequestBossPattern(request);
            }
        }
        
        /// <summary>
        /// With an agent, the speed goes only to the agent, leaving movementSpeed (used by the
        /// transform-driven moves) at its last presenter value. Without one, it replaces
        /// movementSpeed.
        /// </summary>
        public void SetMovementSpeed(float speed)
        {
            if (bossAgentMovement != null)
            {
                bossAgentMovement.SetMovementSpeed(speed);
            }
            else
            {
                movementSpeed = speed;
            }
        }
        
        /// <summary>
        /// This and the three agent wrappers below do nothing without a BossAgentMovement.
        /// Positions are converted to the Unity.Mathematics float3 the agent takes.
        /// </summary>
        public void SetDestination(Vector3 position)
        {
            if (bossAgentMovement != null)
            {
                bossAgentMovement.SetDestination(new Unity.Mathematics.float3(position.x, position.y, position.z));
            }
        }
        
        public void StopMovement()
        {
            if (bossAgentMovement != null)
            {
                bossAgentMovement.Stop();
            }
        }
        
        public void FollowHero()
        {
            if (bossAgentMovement != null)
            {
                bossAgentMovement.FollowHero();
            }
        }
        
        /// <summary>
        /// customPosition defaults to the world origin when omitted.
        /// </summary>
        public void SetTargetType(EnemyTargetType targetType, Vector3 customPosition = default)
        {
            if (bossAgentMovement != null)
            {
                bossAgentMovement.SetTargetType(targetType, new Unity.Mathematics.float3(customPosition.x, customPosition.y, customPosition.z));
            }
        }

        /// <summary>
        /// percent is a fraction of maximum health: 0.25 on a 400 max heals 100. A boss at zero
        /// health or below is not healed.
        /// </summary>
        public void ReceiveHealthPercent(float percent)
        {
            if (CharacterHealth.CurrentHealth <= 0) return;
            
            var replenishAmount = CharacterHealth.MaximumHealth * percent;
            CharacterHealth.ReceiveHealth(replenishAmount, gameObject);
        }
        
        /// <summary>
        /// Dashes along the direction to the hero captured once at the start, so later hero
        /// movement does not steer it. Speed is SpeedFactor times movementSpeed, e.g. 2 × 3 = 6
        /// units per second. The boss advances, turns and sets the animator's up bool only on
        /// frames where that direction still crosses the screen edge, but elapsed time counts every
        /// frame. Cancelling the request's token ends it at the next yield.
        /// </summary>
        protected async UniTask RushToHero(RequestAsyncBossAction request)
        {
            var moveSpeed = request.SpeedFactor * movementSpeed;
            var heroPosition = (Vector2)hero.transform.position;
            var dir = (heroPosition - (Vector2)transform.position).normalized;
            var lapse = 0f;
            while (lapse < request.ActionDuration)
            {
                if (IsDirectionCameraView(dir))
                {
                    transform.position += (Vector3) dir * (moveSpeed * Time.deltaTime);
                    
                    FaceToDirection(dir);
                    _animator.SetBool(request.IsUpParameterKey, dir.y > 0f);
                }

                lapse += Time.deltaTime;
                await UniTask.Yield(request.CancellationTokenSource.Token);
            }
        }
        
        /// <summary>
        /// Unlike RushToHero, this re-aims at the hero every frame and holds still while within
        /// Threshold of it, yet keeps running until ActionDuration has elapsed.
        /// </summary>
        protected async UniTask FollowingHero(RequestAsyncBossAction request)
        {
            var moveSpeed = request.SpeedFactor * movementSpeed;
            var threshhold = request.Threshold;
            var lapse = 0f;
            while (lapse < request.ActionDuration)
            {
                var heroPosition = (Vector2)hero.transform.position;
                var dir = (heroPosition - (Vector2)transform.position).normalized;

                if (Vector2.Distance(heroPosition, transform.position) > threshhold)
                {
                    transform.position = transform.position + (Vector3) dir * (moveSpeed * Time.deltaTime);
                    
                    FaceToDirection(dir);
                }

                lapse += Time.deltaTime;
                await UniTask.Yield(request.CancellationTokenSource.Token);
            }
        }
        
        /// <summary>
        /// Waits one frame, then spawns request.EnemyData at an offset from the boss, unless the
        /// limit is on and the live count for that enemy already reaches EnemyLimitCount.
        /// </summary>
        protected async UniTask SpawnEnemy(RequestAsyncBossAction request)
        {
            await UniTask.Yield(request.CancellationTokenSource.Token);
            
            var enemyGuid = request.EnemyData.initialGuid;
            if (request.IsLimitedEnemyCount && MMSingleton<EnemyManager>.Instance.GetNumOfEnemies(enemyGuid) >= request.EnemyLimitCount)
            {
                return;
            }

            var desPosition = (Vector2)transform.position + request.EnemySpawnPosition;
            var requestSpawn = new RequestSpawnEnemy(enemyGuid, desPosition, 0f, true);
            var enemyId = MMSingleton<EnemyManager>.Instance.SpawnEnemy(requestSpawn);
            // Spawned enemy health is a ratio of the boss's own max health, applied as both
            // values: boss max 1000 with ratio 0.1 gives 100/100. A ratio of zero or less, or an
            // empty id from the spawn, leaves the spawned enemy's health alone.
            if (request.EnemyHealthRatio > 0 && !string.IsNullOrEmpty(enemyId))
            {
                float enemyHealthWithRatio = enemyPresenter.MaxHealth.Value * request.EnemyHealthRatio;
                MMSingleton<EnemyManager>.Instance.SetEnemyHealth(new RequestSetEnemyHealth(enemyId, enemyHealthWithRatio,
                    enemyHealthWithRatio));
            }
        }

        /// <summary>
        /// Chases the hero along x, y, both, or toward the hero plus offset. It returns true while
        /// moving, and false when the speed factor is zero, the type is NONE, or it is within
        /// threshhold. HORIZONTAL measures only x distance, so a hero directly above counts as
        /// reached.
        /// </summary>
        public bool Following(float speedFactor, AnimationFollowingType followType, Vector3 offset, float threshhold, bool faceToHero)
        {
            if (speedFactor == 0) return false;
            if (followType == AnimationFollowingType.NONE) return false;

            var distance = 0f;
            var dir = Vector3.zero;
            var moveSpeed = movementSpeed * speedFactor;

            switch (followType)
            {
                case AnimationFollowingType.HORIZONTAL:
                    distance = Mathf.Abs(hero.transform.position.x - base.transform.position.x);
                    dir = new Vector3(hero.transform.position.x - base.transform.position.x, 0).normalized;
                    break;
                case AnimationFollowingType.VERTICAL:
                    distance = Mathf.Abs(hero.transform.position.y - base.transform.position.y);
                    dir = new Vector3(0f, hero.transform.position.y - base.transform.position.y).normalized;
                    break;
                case AnimationFollowingType.BOTH:
                    distance = Vector2.Distance(hero.transform.position, base.transform.position);
                    dir = (hero.transform.position - base.transform.position).normalized;
                    break;
                case AnimationFollowingType.CUSTOM_OFFSET:
                    var offsetPos = hero.transform.position + offset;
                    distance = Vector2.Distance(offsetPos, base.transform.position);
                    dir = (offsetPos - base.transform.position).normalized;
                    break;
            }

            if (distance > threshhold)
            {
                // With an agent, the custom target is placed moveSpeed units along the direction
                // (one second of travel ahead) and is re-issued on each call while out of range.
                if (bossAgentMovement != null)
                {
                    Vector3 targetPosition = base.transform.position + dir * moveSpeed;
                    SetTargetType(EnemyTargetType.Custom, targetPosition);
                    SetMovementSpeed(moveSpeed);
                    if (faceToHero)
                    {
                        FaceToDirection(dir);
                    }
                    return true;
                }
                
                // Without an agent, the transform moves one frame's worth of distance per call, so
                // progress depends on being called every frame.
                base.transform.position = base.transform.position + dir * (moveSpeed * Time.deltaTime);
                if (faceToHero)
                {
                    FaceToDirection(dir);
                }
                
                return true;
            }
            
            // Within range, this halts the agent if there is one and reports no movement.
            StopMovement();
            return false;
        }
        
        /// <summary>
        /// Tests whether a hero-relative placement's target point would fall inside the padded
        /// view. DONT_MOVE and CUSTOM_POSITION always pass, and any other unlisted type tests the
        /// world origin.
        /// </summary>
        public bool CheckValidToPositioning(PositioningType type)
        {
            if (type == PositioningType.DONT_MOVE || type == PositioningType.CUSTOM_POSITION) return true;

            var pos = Vector3.zero;
            switch (type)
            {
                case PositioningType.UP_HERO:
                    pos = HERO_UP;
                    break;
                case PositioningType.DOWN_HERO:
                    pos = HERO_DOWN;
                    break;
                case PositioningType.LEFT_HERO:
                    pos = HERO_LEFT;
                    break;
                case PositioningType.RIGHT_HERO:
                    pos = HERO_RIGHT;
                    break;
            }

            return IsInCameraView(pos);
        }

        /// <summary>
        /// Sends the same request as the per-frame one but with CanInterrupt true; unlike that
        /// call, it does not check the handler's Initialized flag.
        /// </summary>
        public void InterruptPattern()
        {
            if (phaseHandler != null && phaseHandler.enabled)
            {
                RequestBossPattern request = new RequestBossPattern();
                request.BossData = bossData;
                request.Health = CharacterHealth.CurrentHealth;
                request.MaxHealth = CharacterHealth.MaximumHealth;
                request.CanInterrupt = true;
                phaseHandler.RequestBossPattern(request);
            }
        }

        /// <summary>
        /// Converts to viewport space (0 to 1 across the screen) and applies the padding as insets:
        /// horizontalPadding (0.1, 0.2) accepts x from 0.1 to 0.8. It re-fetches Camera.main if the
        /// cached camera is gone.
        /// </summary>
        public bool IsInCameraView(Vector3 position)
        {
            if (mainCam == null)
            {
                mainCam = Camera.main;
            }

            var viewportPoint = mainCam.WorldToViewportPoint(position);
            var isOutOfHorizontal = viewportPoint.x > (1f - horizontalPadding.y) || viewportPoint.x < horizontalPadding.x;
            if (isOutOfHorizontal) return false;
            var isOutOfVertical = viewportPoint.y > (1f - verticalPadding.y) || viewportPoint.y < verticalPadding.x;
            if (isOutOfVertical) return false;
            
            return true;
        }
        
        /// <summary>
        /// Projects a point 1000 world units along dir and checks whether the viewport segment from
        /// the boss to that point crosses any edge of the unit screen square. With the far point
        /// off screen, a boss on screen gets true, while an off-screen boss gets true only if its
        /// path passes through the view. Padding is not applied here.
        /// </summary>
        private bool IsDirectionCameraView(Vector3 dir)
        {
            var farPoint = (Vector2)dir.normalized * 1000;
            var desPosition = (Vector2)base.transform.position + farPoint;
            
            var myScreenPosition = mainCam.WorldToViewportPoint(base.transform.position);
            var direction = mainCam.WorldToViewportPoint(desPosition);

            // screen borders
            var screenBorders = new[] {
                new Vector2(0, 0), 
                new Vector2(1, 0), 
                new Vector2(1, 1), 
                new Vector2(0, 1)
            };
            
            for (int i = 0; i < screenBorders.Length; i++)
            {
                //if any of screen's border touch direction from object
                Vector2 p1 = screenBorders[i];
                // The modulo wraps the last corner back to the first, so all four edges are
                // tested.
                Vector2 p2 = screenBorders[(i + 1) % screenBorders.Length];
                if (DoLinesIntersect(myScreenPosition, direction, p1, p2))
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Parametric segment test: t locates the crossing along p1→p2 and u along q1→q2, and both
        /// must lie in 0..1. Parallel or collinear segments (zero denominator) count as not
        /// intersecting. Example: (0.5,0.5)→(0.5,2) against (0,1)→(1,1) gives t = 1/3 and u = 0.5,
        /// so true.
        /// </summary>
        private bool DoLinesIntersect(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            float denominator = (p2.x - p1.x) * (q2.y - q1.y) - (p2.y - p1.y) * (q2.x - q1.x);
            if (denominator == 0) return false;

            float t = ((q1.x - p1.x) * (q2.y - q1.y) - (q1.y - p1.y) * (q2.x - q1.x)) / denominator;
            float u = ((q1.x - p1.x) * (p2.y - p1.y) - (q1.y - p1.y) * (p2.x - p1.x)) / denominator;

            return t >= 0 && t <= 1 && u >= 0 && u <= 1;
        }
        
        /// <summary>
        /// Passes (0, 0) as the custom position, which only CUSTOM_POSITION reads, as the
        /// viewport's bottom-left corner.
        /// </summary>
        public bool Positioning(float speedFactor, PositioningType type, float threshhold, bool faceToHero)
        {
            return Positioning(speedFactor, type, new Vector2(0f, 0f), threshhold, faceToHero);
        }

        /// <summary>
        /// Moves the transform one frame step toward a screen-relative target and returns true
        /// while it is farther than threshhold. A zero speed factor, DONT_MOVE or arrival return
        /// false. It never goes through BossAgentMovement.
        /// </summary>
        public bool Positioning(float speedFactor, PositioningType type, Vector2 customPosition, float threshhold, bool faceToHero)
        {
            if (speedFactor == 0) return false;
            if (type == PositioningType.DONT_MOVE) return false;

            var moveSpeed = movementSpeed * speedFactor;
            // Fallback target for types not listed below.
            var targetPos = Vector3.one;
            switch (type)
            {
                case PositioningType.UP_HERO:
                    targetPos = HERO_UP;
                    break;
                case PositioningType.DOWN_HERO:
                    targetPos = HERO_DOWN;
                    break;
                case PositioningType.LEFT_HERO:
                    targetPos = HERO_LEFT;
                    break;
                case PositioningType.RIGHT_HERO:
                    targetPos = HERO_RIGHT;
                    break;
                case PositioningType.CUSTOM_POSITION:
                    // customPosition is in viewport units: (0.5, 0.5) is the screen centre on the
                    // z=0 plane.
                    targetPos = mainCam.ViewportToWorldPoint(new Vector3(customPosition.x, customPosition.y, -mainCam.transform.position.z));
                    break;
            }

            // Distance is measured in 3D, so any z offset between boss and target counts toward
            // the threshold.
            if ((targetPos - base.transform.position).magnitude > threshhold)
            {
                var dir = (targetPos - base.transform.position).normalized;
                // Facing follows the hero when asked and the travel direction otherwise, so a boss
                // can move away while still facing the hero.
                if (faceToHero)
                {
                    var heroPosition = hero.transform.position;
                    var directionToHero = (heroPosition - base.transform.position).normalized;
                    FaceToDirection(directionToHero);
                }
                else
                {
                    FaceToDirection(dir);
                }

                base.transform.position = base.transform.position + dir * (moveSpeed * Time.deltaTime);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the sign of x matters: negative flips the model, while zero or positive restores
        /// it.
        /// </summary>
        public void FaceToDirection(Vector3 dir)
        {
            if (dir.x < 0)
            {
                Flip();
                return;
            }

            Flip(false);
        }

        /// <summary>
        /// Rebuilds the model's scale from the magnitude of its x scale, so y and z are overwritten
        /// with it: a scale of (2, 3, 1) flipped becomes (-2, 2, 2). Taking the absolute value
        /// first means repeated calls never compound the flip.
        /// </summary>
        public void Flip(bool isFlip = true)
        {
            float absScale = Mathf.Abs(CharacterModel.transform.localScale.x);
            Vector3 newModelLocalScale = Vector3.one * absScale;
            newModelLocalScale.x *= isFlip ? -1 : 1;
            CharacterModel.transform.localScale = newModelLocalScale;
        }

        public void Kill()
        {
            CharacterHealth.Kill();
        }
        
        /// <summary>
        /// Turning off ResetHealthOnEnable keeps a later re-enable from resetting health. Initial
        /// and maximum both take the new value, then current health is re-applied before listeners
        /// are notified.
        /// </summary>
        protected virtual void OnMaxHealthUpdate(float value)
        {
            D.Log($"BossActor {name} OnMaxHealthUpdate: {value}");
            CharacterHealth.ResetHealthOnEnable = false;
            CharacterHealth.InitialHealth = value;
            CharacterHealth.MaximumHealth = value;
            CharacterHealth.SetHealth(CharacterHealth.CurrentHealth);
            onMaxHealthUpdated.OnNext(Unit.Default);
        }
        
        /// <summary>
        /// Health follows the presenter's current value directly.
        /// </summary>
        protected virtual void OnHealthUpdate(float value)
        {
            CharacterHealth.SetHealth(value);
        }

        /// <summary>
        /// Keeps the local speed and the agent in step.
        /// </summary>
        private void OnMovementSpeedUpdate(float value)
        {
            movementSpeed = value;
            if (bossAgentMovement != null)
            {
                bossAgentMovement.SetMovementSpeed(value);
            }
        }
        
        /// <summary>
        /// Armour becomes the flat reduction on every damage resistance of the Health's resistance
        /// processor; with no processor it is ignored.
        /// </summary>
        private void OnArmourUpdate(float value)
        {
            if (CharacterHealth.TargetDamageResistanceProcessor != null)
            {
                foreach (var damageResistance in CharacterHealth.TargetDamageResistanceProcessor.DamageResistanceList)
                {
                    damageResistance.FlatDamageReduction = value;
                }
            }
        }

        /// <summary>
        /// Revives health, if present, and resets the character each time the presenter signals a
        /// spawn.
        /// </summary>
        protected virtual void OnSpawnEvent()
        {
            if (CharacterHealth)
            {
                CharacterHealth.Revive();
            }
            
            Reset();
        }

        /// <summary>
        /// If the presenter reports death while health is still above zero, the Health component is
        /// killed and no loot drops on this call. Loot and experience drop only once health is at
        /// or below zero, using the latest drop-rate bonus and reward.
        /// </summary>
        protected virtual void OnDeathEvent()
        {
            if (CharacterHealth.CurrentHealth > 0)
            {
                CharacterHealth.Kill();
                return;
            }
            
            if (lootActor)
            {
                lootActor.SpawnLoot(dropRateBonus);
            }
            
            if (expLootActor)
            {
                expLootActor.SpawnLoot(rewardExp);
            }
        }
        
        /// <summary>
        /// Damage originating from the presenter is applied to the Health component with the
        /// request's flicker, invincibility and direction.
        /// </summary>
        private void OnDamage(RequestDamageEnemy request)
        {
            CharacterHealth.Damage(request.Damage, request.From, request.FlickerDuration,
                request.InvincibilityDuration, request.DamageDirection);
        }

        /// <summary>
        /// Reports the Health component's last damage back to the presenter with fixed 0.1 flicker
        /// and invincibility times and a Vector2.one direction.
        /// </summary>
        protected virtual void OnHealthHit()
        {
            RequestDamageEnemy requestDamageEnemy = new RequestDamageEnemy(enemyPresenter.Id, CharacterHealth.LastDamage, null,
                0.1f, 0.1f, Vector2.one);
            enemyPresenter.Damage(requestDamageEnemy, false);
        }

        /// <summary>
        /// Tells the presenter this boss has died, keyed by the presenter's id.
        /// </summary>
        private void OnHealthDeath()
        {
            RequestDeathEnemy requestDeath = new RequestDeathEnemy(enemyPresenter.Id);
            enemyPresenter.Death(requestDeath, true);
        }

        private void OnAttackPowerChanged(float value)
        {
            attackPower = value;
        }

        private void OnRewardExpChanged(float value)
        {
            rewardExp = value;
        }

        private void OnDropRateBonusChanged(float value)
        {
            dropRateBonus = value;
        }
    }
}
