/*
 * Turns a skill definition into bullets for one hero skill. Initialize builds a runtime stat
 * container whose derived records (damage, cool time, critical rate, critical multiplier and
 * drop-rate bonus) are kept in sync with hero and skill stats through subscriptions. It then sets
 * up the pattern and the targeting, upgrade and special-ability helpers. Each UpdateSkill call
 * advances the state machine held in skillState: Start finds a target, Shoot steps through the
 * pattern's sequences, DelayBeforeShoot waits out each sequence's activation time and spawns its
 * bullets, and Reload fills skillProgress until the cool time has passed. Bullet placement and
 * direction come from the transform in self, which is rotated in place before each spawn.
 */
using System;
using System.Collections;
using System.Linq;
using MoreMountains.TopDownEngine;
using MoreMountains.Feedbacks;
using R3;
using UnityEngine;
using UnityEngine.Pool;
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using DG.Tweening;
using MoreMountains.Tools;
using Dradaria;

namespace TALNENIX.World
{
    public class HeroSkill : MonoBehaviour
    {
        public MMF_Player CriticalHitFeedback;
        /// <summary>
        /// Created on the first critical hit, using CriticalHitFeedback as the template; it stays
        /// null while no template is assigned.
        /// </summary>
        private ObjectPool<MMF_Player> _criticalHitFeedbackPool;

        public HeroSkillHandler skillHandler = null;
        public SkillBaseSO skillSo = null;

        public CastSkillProgressBar SkillIconHUD = null;
        public Character owner = null;
        /// <summary>
        /// Reload progress from 0 to 1. Update copies it to SkillIconHUD every frame. It is zeroed
        /// at the end of each full firing pass and by ResetState.
        /// </summary>
        public float skillProgress = 0;
        /// <summary>
        /// When true, a Start fires at once instead of reloading first. ResetState sets it, so the
        /// first Start after initialization skips Reload.
        /// </summary>
        public bool isReloadingDone = false;
        
        /// <summary>
        /// This transform is rotated to aim, and its position is the bullet spawn centre.
        /// Initialize falls back to this component's own transform when it is unassigned.
        /// </summary>
        [HideInInspector] public Transform self;

        /// <summary>
        /// Added to every spawn point in self's rotated frame. SpawnBullet copies it into
        /// _currentSpawnOffset for each bullet before adjusting it.
        /// </summary>
        [Tooltip("the offset position at which the projectile will spawn")]
        public Vector3 spawnOffset = Vector3.zero;
        /// <summary>
        /// Every change to Start raises _needToResetSequence through the subscription made in
        /// Initialize.
        /// </summary>
        public ReactiveProperty<SkillStates> skillState = new();

        // internal variable -------------------------------------------
        protected SkillPattern _runtimeSkillPattern;
        protected SkillTargetingModule _moduleTargeting;
        private SkillUpgradeModule _moduleUpgrade;
        private HeroSpecialAbilityModule _moduleHeroSpecial;
        protected RuntimeStatsContainer _skillStats;
        /// <summary>
        /// Set through SetRuntimeBulletAnimation and SetRuntimeBulletCluster, and applied to every
        /// bullet spawned afterwards.
        /// </summary>
        private string _runtimeBulletAnimation;
        private BulletClusterData _runtimeBulletClusterData;
        protected bool _initialized = false;
        /// <summary>
        /// Rebuilt from spawnOffset at the start of each SpawnBullet, so the target offset added
        /// for screen-based skills does not pile up across bullets. The fire-direction calculation
        /// also reads it.
        /// </summary>
        private Vector3 _currentSpawnOffset;

        public SkillUpgradeModule ModuleUpgrade => _moduleUpgrade;
        public SkillPattern Pattern => _runtimeSkillPattern;
        public int UpgradeCount => _moduleUpgrade.UpgradeCount;
        public RuntimeStatsContainer SkillStats => _skillStats;
        /// <summary>
        /// These getters index records by key. The SKILL_DAMAGE, SKILL_CRITICAL_RATE,
        /// SKILL_CRITICAL_MULTIPLIER and DROP_RATE_BONUS records exist only after
        /// CreateRuntimeSkillStat has added them.
        /// </summary>
        public float Range => _skillStats.Records[SkillStat.RANGE_DEF_ID].GetValue();
        public float Damage => _skillStats.Records[SkillStat.SKILL_DAMAGE_DEF_ID].GetValue();
        public float HealAmount => _skillStats.Records[SkillStat.VALUE_DEF_ID].GetValue();
        public float CriticalRate => _skillStats.Records[SkillStat.SKILL_CRITICAL_RATE_DEF_ID].GetValue();
        public float CriticalRateMultiplier => _skillStats.Records[SkillStat.SKILL_CRITICAL_MULTIPLIER_DEF_ID].GetValue();
        public float DropRateBonus => _skillStats.Records[SkillStat.DROP_RATE_BONUS].GetValue();
        /// <summary>
        /// Unlike the getters above, this one tolerates a missing record and yields 0, which sends
        /// PlaySequence down its per-origin path. The cast truncates, so a value of 1.9 gives 1.
        /// </summary>
        public int AdditionalProjectile => SkillStats.Records.TryGetValue(SkillStat.ADDITIONAL_PROJECTILE_DEF_ID, out var record) 
                                           ? (int)record.GetValue() : 0;
        /// <summary>
        /// Fan width in degrees for the extra-projectile layout in PlaySequence. The default of 360
        /// spreads the bullets round a full circle.
        /// </summary>
        public float MaxAngleWhenAdditionalProjectile = 360;
        
        /// <summary>
        /// The sequence being delayed or just played. It becomes null once a pass runs past the
        /// last sequence.
        /// </summary>
        protected RequestWeaponShotSequence _currentSequence;
        protected int _currentSequenceID = 0;
        /// <summary>
        /// Seconds left before _currentSequence fires, counted down in CaseWaitBeforeShoot.
        /// </summary>
        protected float _activationTimeDelay = 0;
        /// <summary>
        /// Passes through the whole pattern still to run, loaded from shotsCount at each sequence
        /// reset.
        /// </summary>
        protected int _shootCount = 0;

        protected Transform _target = null;

        /// <summary>
        /// Makes the next Shoot restart from sequence 0 instead of advancing from the current one.
        /// </summary>
        protected bool _needToResetSequence = false;
        /// <summary>
        /// Running index passed to the bullet spawner. It is reset with the sequence and for the
        /// demo, and it advances once per bullet request even when SpawnBullet returns without
        /// spawning.
        /// </summary>
        protected int _bulletIdx = 0;

        /// <summary>
        /// Order matters: skillHandler must be stored first because CreateRuntimeSkillStat reads
        /// its HeroStats. self must be set before anything positions bullets. The state
        /// subscription is made only after ResetState has already moved the state to Idle.
        /// </summary>
        public virtual void Initialize(HeroSkillHandler skillHandler, SkillBaseSO skillSo)
        {
            this.skillHandler = skillHandler;
            this.skillSo = skillSo;

            CreateRuntimeSkillStat();
            InitializeSkillPattern();

            if (!self)
            {
                self = transform;
            }

            InitializeModule();
            ResetState();

            // AddTo ties the subscription to this component's lifetime. It fires on every
            // transition into Start, including those from StartSkill and ForcePlaySkillSequence.
            skillState.Where(x => x == SkillStates.Start).Subscribe(_ => { _needToResetSequence = true; })
                .AddTo(this);

            // Until this is set, UpdateSkill returns without doing anything.
            _initialized = true;
        }

        /// <summary>
        /// Each module gets its back-reference to this skill before any Awake runs, so no Awake
        /// call finds a null skill.
        /// </summary>
        protected void InitializeModule()
        {
            _moduleTargeting = new();
            _moduleTargeting.skill = this;
            _moduleUpgrade = new();
            _moduleUpgrade.skill = this;
            _moduleHeroSpecial = new HeroSpecialAbilityModule();
            _moduleHeroSpecial.skill = this;
            
            _moduleTargeting.Awake();
            _moduleUpgrade.Awake();
            _moduleHeroSpecial.Awake();
        }

        protected void InitializeSkillPattern()
        {
            // Only a SkillSO yields a pattern. Any other SkillBaseSO leaves _runtimeSkillPattern
            // as it was.
            if (skillSo is SkillSO so)
            {
                _runtimeSkillPattern = so.CreateRuntimePattern();
                so.ApplyAdditionalPattern(this);
            }
        }

        /// <summary>
        /// Example: attack power 50, attack weight 1.2 and skill value 10 give 50 × 1.2 + 10 = 70.
        /// </summary>
        private float UpdateSkillDamage()
        {
            float heroAtk = skillHandler.HeroStats.Records[HeroStat.ATTACK_POWER_DEF_ID].GetValue();
            float skillAtkWeight = _skillStats.Records[SkillStat.ATTACK_WEIGHT_DEF_ID].GetValue();
            float skillDamage = _skillStats.Records[SkillStat.VALUE_DEF_ID].GetValue();

            return heroAtk * skillAtkWeight + skillDamage;
        }

        /// <summary>
        /// The two rates add rather than multiply, so a hero rate of 0.1 and a skill rate of 0.05
        /// give 0.15. The multiplier below combines the same way.
        /// </summary>
        private float UpdateSkillCriticalRate()
        {
            float heroCritRate = skillHandler.HeroStats.Records[HeroStat.CRITICAL_RATE_DEF_ID].GetValue();
            float skillCritRate = _skillStats.Records[SkillStat.CRITICAL_RATE_DEF_ID].GetValue();
            return heroCritRate + skillCritRate;
        }

        private float UpdateSkillCriticalMultiplier()
        {
            float heroCritMultiplier = skillHandler.HeroStats.Records[HeroStat.CRITICAL_MULTIPLIER_DEF_ID].GetValue();
            float skillCritMultiplier = _skillStats.Records[SkillStat.CRITICAL_MULTIPLIER_DEF_ID].GetValue();

            return heroCritMultiplier + skillCritMultiplier;
        }

        /// <summary>
        /// Haste scales the base cooldown by 100 / (100 + haste), rounded to four places. Example:
        /// cooldown 10 with haste 25 gives 10 × 0.8 = 8, and haste 0 leaves it at 10.
        /// </summary>
        private float UpdateSkillCoolTime()
        {
            float hasteNumber = skillHandler.HeroStats.Records[HeroStat.ABILITY_HASTE_DEF_ID].GetValue();
            return _skillStats.Records[SkillStat.COOLDOWN_DEF_ID].GetValue() * (float)Math.Round(100 / (100 + hasteNumber), 4);
        }

        private float UpdateDropRateBonus()
        {
            return skillHandler.HeroStats.Records[HeroStat.DROP_RATE_BONUS_DEF_ID].GetValue();
        }
        /// <summary>
        /// Starts from a copy of the skill's own stats and then adds five derived records. Each
        /// derived record is computed once, subscribed to every stat it depends on, and only then
        /// added under its key. All of these subscriptions end when this component is destroyed.
        /// </summary>
        protected void CreateRuntimeSkillStat()
        {
            var heroStats = skillHandler.HeroStats;
            _skillStats = skillSo.statsContainer.CreateRuntimeCopy();

            var skillDamageDefinition = new RuntimeStatDefinition(SkillStat.SKILL_DAMAGE_DEF_ID,
                StatValueType.Float, false, 0f);
            var damageRecord = new StatRecord(skillDamageDefinition);

            // Damage depends on hero attack power, skill attack weight and skill value, so a
            // change to any of the three recomputes it.
            heroStats.Records[HeroStat.ATTACK_POWER_DEF_ID].OnValueChanged
                .Subscribe(_ => { damageRecord.Definition.SetValue(UpdateSkillDamage()); }).AddTo(this);
            _skillStats.Records[SkillStat.ATTACK_WEIGHT_DEF_ID].OnValueChanged
                .Subscribe(_ => { damageRecord.Definition.SetValue(UpdateSkillDamage()); }).AddTo(this);
            _skillStats.Records[SkillStat.VALUE_DEF_ID].OnValueChanged
                .Subscribe(_ => { damageRecord.Definition.SetValue(UpdateSkillDamage()); }).AddTo(this);

            damageRecord.Definition.SetValue(UpdateSkillDamage());
            _skillStats.Records.Add(SkillStat.SKILL_DAMAGE_DEF_ID, damageRecord);

            var cooltime = new RuntimeStatDefinition(SkillStat.COOL_TIME_DEF_ID, StatValueType.Float, false, 0f);
            var coolTimeRecord = new StatRecord(cooltime);

            heroStats.Records[HeroStat.ABILITY_HASTE_DEF_ID].OnValueChanged
                .Subscribe(_ =>
                {
                    coolTimeRecord.Definition.SetValue(UpdateSkillCoolTime());
                }).AddTo(this);
            _skillStats.Records[SkillStat.COOLDOWN_DEF_ID].OnValueChanged
                .Subscribe(_ =>
                {
                    coolTimeRecord.Definition.SetValue(UpdateSkillCoolTime());
                }).AddTo(this);

            coolTimeRecord.Definition.SetValue(UpdateSkillCoolTime());
            _skillStats.Records.Add(SkillStat.COOL_TIME_DEF_ID, coolTimeRecord);
            
            var skillCriticalRate =
                new RuntimeStatDefinition(SkillStat.SKILL_CRITICAL_RATE_DEF_ID, StatValueType.Float, false, 0f);
            var criticalRateStatRecord = new StatRecord(skillCriticalRate);

            // Both the hero's critical rate and the skill's own CRITICAL_RATE trigger a recompute.
            heroStats.Records[HeroStat.CRITICAL_RATE_DEF_ID].OnValueChanged
                .Subscribe(_ => { criticalRateStatRecord.Definition.SetValue(UpdateSkillCriticalRate()); })
                .AddTo(this);
            _skillStats.Records[SkillStat.CRITICAL_RATE_DEF_ID].OnValueChanged
                .Subscribe(_ => { criticalRateStatRecord.Definition.SetValue(UpdateSkillCriticalRate()); })
                .AddTo(this);

            criticalRateStatRecord.Definition.SetValue(UpdateSkillCriticalRate());
            _skillStats.Records.Add(SkillStat.SKILL_CRITICAL_RATE_DEF_ID, criticalRateStatRecord);

            var criticalMultiplier = new RuntimeStatDefinition(SkillStat.CRITICAL_MULTIPLIER_DEF_ID, StatValueType.Float, false, 0f);
            var criticalMultiplierStatRecord = new StatRecord(criticalMultiplier);

            // As with critical rate, the hero stat and the skill stat both trigger a recompute. The definition ID
            // used here differs from the key the record is stored under.
            heroStats.Records[HeroStat.CRITICAL_MULTIPLIER_DEF_ID].OnValueChanged
                .Subscribe(_ => { criticalMultiplierStatRecord.Definition.SetValue(UpdateSkillCriticalMultiplier()); }).AddTo(this);
            _skillStats.Records[SkillStat.CRITICAL_MULTIPLIER_DEF_ID].OnValueChanged
                .Subscribe(_ => { criticalMultiplierStatRecord.Definition.SetValue(UpdateSkillCriticalMultiplier()); }).AddTo(this);

            criticalMultiplierStatRecord.Definition.SetValue(UpdateSkillCriticalMultiplier());
            _skillStats.Records.Add(SkillStat.SKILL_CRITICAL_MULTIPLIER_DEF_ID, criticalMultiplierStatRecord);

            var dropRateBonusDef = new RuntimeStatDefinition(SkillStat.DROP_RATE_BONUS, StatValueType.Float, false, 0f);
            var dropRateBonusRecord = new StatRecord(dropRateBonusDef);

            // Only the hero's stat feeds this record; the skill adds nothing of its own here.
            heroStats.Records[HeroStat.DROP_RATE_BONUS_DEF_ID].OnValueChanged
                .Subscribe(_ => { dropRateBonusRecord.Definition.SetValue(UpdateDropRateBonus()); }).AddTo(this);

            dropRateBonusRecord.Definition.SetValue(UpdateDropRateBonus());
            _skillStats.Records.Add(SkillStat.DROP_RATE_BONUS, dropRateBonusRecord);
                
            // Runs after all five derived records are in place, so any handler triggered here can
            // already read every derived key.
            foreach (var runtimeStat in _skillStats.Records.Values)
            {
                runtimeStat.OnNext();
            }
        }

        /// <summary>
        /// Returns a new container on each call, with bullet scale and cluster scale both starting
        /// at 1. Nothing here keeps a reference to it.
        /// </summary>
        public RuntimeStatsContainer CreateRuntimeBulletStat()
        {
            var runtimeBulletStat = new RuntimeStatsContainer();
            
            var bulletScale    = new RuntimeStatDefinition(SkillStat.BULLET_SCALE_DEF_ID, StatValueType.Float, false, 0f);
            bulletScale.SetValue(1f);
            var bulletScaleStat  = new StatRecord(bulletScale);
            runtimeBulletStat.Records.Add(SkillStat.BULLET_SCALE_DEF_ID, bulletScaleStat);
            
            var bulletClusterScale    = new RuntimeStatDefinition(SkillStat.BULLET_CLUSTER_SCALE_DEF_ID, StatValueType.Float, false, 0f);
            bulletClusterScale.SetValue(1f);
            var clusterScaleStat  = new StatRecord(bulletClusterScale);
            runtimeBulletStat.Records.Add(SkillStat.BULLET_CLUSTER_SCALE_DEF_ID, clusterScaleStat);
            
            return runtimeBulletStat;
        }

        /// <summary>
        /// Moves to Idle with an empty progress bar. Idle does nothing in this class, so the skill
        /// stays put until StartSkill or ForcePlaySkillSequence is called.
        /// </summary>
        public virtual void ResetState()
        {
            skillState.Value = SkillStates.Idle;
            skillProgress = 0;
            isReloadingDone = true;
        }

        /// <summary>
        /// Resets first and then sets Stop, so the final state is Stop rather than Idle. Stop is
        /// also a no-op here.
        /// </summary>
        public virtual void StopSkill()
        {
            ResetState();
            skillState.Value = SkillStates.Stop;
        }

        /// <summary>
        /// Besides changing state, this raises _needToResetSequence, so the next Shoot begins the
        /// pattern from its first sequence.
        /// </summary>
        public virtual void StartSkill()
        {
            skillState.Value = SkillStates.Start;
        }

        /// <summary>
        /// Returns quietly when no template is assigned. Otherwise it takes an instance from the
        /// pool, moves it to the given position, plays it, and a coroutine returns it once it stops
        /// playing.
        /// </summary>
        protected void PlayCriticalHitFeedback(Vector3 position)
        {
            if (CriticalHitFeedback == null)
            {
                return;
            }

            EnsureCriticalHitFeedbackPool();

            if (_criticalHitFeedbackPool == null)
            {
                return;
            }

            var feedback = _criticalHitFeedbackPool.Get();
            feedback.transform.position = position;
            feedback.PlayFeedbacks();
            StartCoroutine(ReturnCriticalHitFeedbackToPool(feedback));
        }

        private void EnsureCriticalHitFeedbackPool()
        {
            if (_criticalHitFeedbackPool != null)
            {
                return;
            }

            if (CriticalHitFeedback == null)
            {
                return;
            }

            var template = CriticalHitFeedback;
            // Deactivating the template stops the scene copy from playing on its own; only its
            // clones play.
            template.gameObject.SetActive(false);
            // Clones share the template's parent, or hang under this skill when the template is a
            // root object.
            var parent = template.transform.parent != null ? template.transform.parent : transform;
            // Unity's pool activates an instance on Get and deactivates it on Release. Releases
            // beyond the eight kept instances destroy the object instead. With collectionCheck
            // off, a repeated release is not detected.
            _criticalHitFeedbackPool = new ObjectPool<MMF_Player>(
                () =>
                {
                    var instance = Instantiate(template, parent);
                    instance.gameObject.SetActive(false);
                    return instance;
                },
                feedback => feedback.gameObject.SetActive(true),
                feedback => feedback.gameObject.SetActive(false),
                feedback =>
                {
                    if (feedback != null)
                    {
                        Destroy(feedback.gameObject);
                    }
                },
                collectionCheck: false,
                defaultCapacity: 1,
                maxSize: 8);
        }

        /// <summary>
        /// Polls once per frame until the feedback stops playing. If this GameObject is deactivated
        /// or destroyed first, the coroutine stops and the instance is never released.
        /// </summary>
        private IEnumerator ReturnCriticalHitFeedbackToPool(MMF_Player feedback)
        {
            if (feedback == null)
            {
                yield break;
            }

            while (feedback.IsPlaying)
            {
                yield return null;
            }

            _criticalHitFeedbackPool?.Release(feedback);
        }

        public void SetRuntimeBulletAnimation(string animationName)
        {
            _runtimeBulletAnimation = animationName;
        }

        public void SetRuntimeBulletCluster(BulletClusterData clusterData)
        {
            _runtimeBulletClusterData = clusterData;
        }

        /// <summary>
        /// Acts only when the hero holds a CurseOfSilence actor, a current map exists, and that
        /// actor reports the curse is no longer active on the map. In that case it sets a multiply
        /// modifier of -0.25 on cool time under the curse's name. Nothing in this class removes
        /// that modifier.
        /// </summary>
        protected void ApplyFocusCurseShine()
        {
            var hero = HeroManager.Instance.Hero;
            if (hero && hero.curseActors.TryGetValue(CurseType.CurseOfSilence, out var focus)
                && AdventureModeMapManager.currentMap != null
                && focus != null && !focus.isStillCurse(AdventureModeMapManager.currentMap))
            {
                _skillStats.SetModifier(SkillStat.COOL_TIME_DEF_ID, CurseType.CurseOfSilence.ToString(), OperatorType.Multiply, -0.25f);
            }
        }
        
        /// <summary>
        /// The state machine advances only through this call; Update below only refreshes the HUD.
        /// </summary>
        public virtual void UpdateSkill()
        {
            if (!_initialized)
            {
                return;
            }

            ProcessSkillState();
        }

        private void Update()
        {
            if (SkillIconHUD)
            {
                SkillIconHUD.UpdateBar(skillProgress);
            }

        }

        protected void ProcessSkillState()
        {
            switch (skillState.Value)
            {
                case SkillStates.Idle:
                    CaseSkillIdle();
                    break;
                case SkillStates.Start:
                    CaseSkillStart();
                    break;
                case SkillStates.Shoot:
                    CaseSkillShoot();
                    break;
                case SkillStates.DelayBeforeShoot:
                    CaseWaitBeforeShoot();
                    break;
                case SkillStates.Reload:
                    CaseSkillReload();
                    break;
                case SkillStates.Stop:
                    CaseSkillStop();
                    break;
            }
        }

        public void SetOwner(Character newOwner)
        {
            owner = newOwner;
        }

        /// <summary>
        /// A positive nextSequenceID jumps to that index, while zero or less moves to the next
        /// index in order. Any index at or past the end sets _currentSequence to null, which
        /// CaseSkillShoot treats as the end of a pass. Example: three sequences with no jumps run
        /// 0, 1, 2, then null.
        /// </summary>
        protected void DetermineNextSequence()
        {
            if (_currentSequence.nextSequenceID > 0)
            {
                _currentSequenceID = _currentSequence.nextSequenceID;
            }
            else
            {
                _currentSequenceID++;
            }

            if (_currentSequenceID >= _runtimeSkillPattern.sequences.Length)
            {
                _currentSequence = null;
            }
            else
            {
                _currentSequence = _runtimeSkillPattern.sequences[_currentSequenceID];
            }
        }

        #region State Machine

        protected virtual void CaseSkillIdle()
        {
        }

        /// <summary>
        /// With no target the skill drops back to Idle and waits for another Start. With a target
        /// it fires if reloading is done, or reloads first.
        /// </summary>
        protected virtual void CaseSkillStart()
        {
            _target = _moduleTargeting.GetTarget();

            if (!_target)
            {
                skillState.Value = SkillStates.Idle;
                return;
            }

            if (isReloadingDone)
            {
                skillState.Value = SkillStates.Shoot;
            }
            else
            {
                skillState.Value = SkillStates.Reload;
            }
        }

        /// <summary>
        /// Runs on entering Shoot and again after each sequence plays. Example: shotsCount 2 with
        /// three sequences plays 0, 1, 2, then 0, 1, 2 again, then reloads. A shotsCount of 1 or
        /// less gives a single pass, because the pre-decrement drops it to zero or below.
        /// </summary>
        protected virtual void CaseSkillShoot()
        {
            if (_needToResetSequence)
            {
                _bulletIdx = 0;
                _currentSequenceID = 0;
                _currentSequence = _runtimeSkillPattern.sequences[_currentSequenceID];
                _shootCount = _runtimeSkillPattern.shotsCount;
                _needToResetSequence = false;
            }
            else
            {
                //결정한 currentSequence 는 이미 플레이 완료한 시퀀스
                DetermineNextSequence();
            }

            if (_currentSequence != null)
            {
                _activationTimeDelay = _currentSequence.activationTime;
                skillState.Value = SkillStates.DelayBeforeShoot;
            }
            else
            {
                if (--_shootCount > 0)
                {
                    // With -1, the next DetermineNextSequence steps to 0 by increment, unless
                    // sequence 0 itself names a positive nextSequenceID.
                    _currentSequenceID = -1;
                    _currentSequence = _runtimeSkillPattern.sequences[0];
                    skillState.Value = SkillStates.Shoot;
                }
                else
                {
                    skillProgress = 0;
                    skillState.Value = SkillStates.Reload;
                }
            }
        }

        /// <summary>
        /// The delay runs down by frame time and fires on the first call where it drops below zero.
        /// An activationTime of 0 therefore fires on the first wait call, one UpdateSkill after
        /// Shoot chose the sequence.
        /// </summary>
        protected virtual void CaseWaitBeforeShoot()
        {
            _activationTimeDelay -= Time.deltaTime;

            if (_activationTimeDelay < 0)
            {
                PlaySequence(_currentSequence);
                skillState.Value = SkillStates.Shoot;
            }
        }

        protected virtual void CaseSkillReload()
        {
            isReloadingDone = false;
            // Each call adds frame time × casting-speed modifier ÷ cool time. Example: a cool time
            // of 8 with a modifier of 1 fills the bar in 8 seconds, and a modifier of 2 halves
            // that. A zero cool time divides to infinity and completes on the first call.
            skillProgress +=1f / _skillStats.Records[SkillStat.COOL_TIME_DEF_ID].GetValue() * Time.deltaTime * skillHandler.GetCastingSpeedModifier(this);

            if (skillProgress >= 1f)
            {
                isReloadingDone = true;
                // Reload ends in Idle, not Shoot, so firing again needs another Start.
                skillState.Value = SkillStates.Idle;
            }
        }

        protected virtual void CaseSkillStop()
        {
        }

        #endregion

        #region Demo

        /// <summary>
        /// Plays every sequence in array order once on a DOTween timeline, each preceded by its
        /// activation time. It ignores nextSequenceID, shotsCount and reloading, and ends in Stop.
        /// Setting Start also raises _needToResetSequence.
        /// </summary>
        public virtual void ForcePlaySkillSequence()
        {
            _target = _moduleTargeting.GetTarget();

            skillState.Value = _target == null ? SkillStates.Stop : SkillStates.Start;

            if (skillState.Value == SkillStates.Stop)
            {
                return;
            }

            Sequence demoSeq = DOTween.Sequence();

            foreach (var sequence in _runtimeSkillPattern.sequences)
            {
                if (sequence.activationTime > 0)
                {
                    demoSeq.AppendInterval(sequence.activationTime);
                }

                // Each foreach iteration has its own variable, so each callback plays its own
                // sequence rather than the last one.
                demoSeq.AppendCallback(() => { PlaySequence(sequence); });
            }

            demoSeq.AppendCallback(() => { skillState.Value = SkillStates.Stop; });
            _bulletIdx = 0;
            demoSeq.Play();
        }

        #endregion

        #region 총알 발사

        private void PlaySequence(RequestWeaponShotSequence sequence)
        {
            // Two layouts. With extra projectiles, a fan is built from the first bullet set and
            // the first spawn origin. With none, each set that has a bullet spawns at its own
            // origin.
            var collection = sequence.bulletOriginColletion;

            if (AdditionalProjectile > 0)
            {
                var set = collection.First();
                var bulletSpawnOrigin = _runtimeSkillPattern.spawnOrigins.First();
                // Every bullet in the fan uses the first set's bullet. Each generated origin keeps
                // the first origin's rotation and direction mode, but sits at that origin's
                // distance from the centre, turned by its fan angle.
                var bulletCount = _runtimeSkillPattern.spawnOrigins.Count + AdditionalProjectile;
                var degree = MaxAngleWhenAdditionalProjectile;

                float minAngle = -degree * 0.5f;
                // Extra projectiles fan evenly across MaxAngleWhenAdditionalProjectile, centred on
                // zero. Example: 90 degrees with 4 bullets gives a step of 30, so the angles are
                // -45, -15, 15 and 45. A full circle divides by the bullet count so the first and
                // last do not overlap. With a single bullet the divisor is zero.
                float step     = degree >= 360f ? degree / bulletCount : degree / (float)(bulletCount - 1);

                for (int i = 0; i < bulletCount; i++)
                {
                    float angleDeg = minAngle + step * i;

                    var origin = new BulletSpawnOrigin
                    {
                        rotation  = bulletSpawnOrigin.rotation,
                        isBulletDirectionWeaponToOrigin = bulletSpawnOrigin.isBulletDirectionWeaponToOrigin,
                        position  = Vector2.right.MMRotate(angleDeg) * bulletSpawnOrigin.position.magnitude
                    };
                    SpawnBullet(   set.bullet, origin, sequence, _bulletIdx++);
                }
            }
            else
            {
                foreach (var set in collection)
                {
                    if (set.bullet)
                    {
                        // A negative originID picks a random origin on every spawn. Integer
                        // Random.Range excludes the upper bound, so every index in the list can be
                        // chosen. Sets without a bullet are skipped and do not use up an index.
                        var origin = _runtimeSkillPattern.spawnOrigins[set.originID < 0 ? UnityEngine.Random.Range(0, _runtimeSkillPattern.spawnOrigins.Count) : set.originID];
                        SpawnBullet(set.bullet, origin, sequence, _bulletIdx++);
                    }
                }
            }
        }

        /// <summary>
        /// Sets self's facing by position type, adds random spread, computes the spawn point and
        /// asks the spawner for a bullet. It then configures animation, cluster, owner, following
        /// and direction. With per-bullet retargeting on and no target found, the bullet is
        /// dropped.
        /// </summary>
        private void SpawnBullet(BulletSO bullet, BulletSpawnOrigin origin, RequestWeaponShotSequence sequence, int idx)
        {
            if (_runtimeSkillPattern.searchTargetEverySpawnBullet)
            {
                _target = _moduleTargeting.GetTarget();

                if (_target == null)
                {
                    return;
                }
            }


            _currentSpawnOffset = spawnOffset;

            // Apply position based on pattern settings
            if (_runtimeSkillPattern.skillPositionType == SkillPositionType.BasedOnScreen)
            {
                // Completely ignore weapon and move directly towards current target
                self.right = Vector3.right;
                // Because self now faces plain right, adding the target offset puts the spawn
                // centre on the target. Example: self at (0,0), target at (3,4) and zero
                // spawnOffset give a centre of (3,4).
                if (_target != null)
                {
                    Vector3 dir = _target.transform.position - self.position;
                    _currentSpawnOffset += dir;

                }
            }
            else if (_runtimeSkillPattern.skillPositionType == SkillPositionType.BasedOnOwner ||
                _runtimeSkillPattern.skillPositionType == SkillPositionType.FollowOwner)
            {
                //Ignore weapon direction
                //Always use hero's vector right(1,0,0) as the origin
                //For example, you might want to spawn bullet only on the right side of hero
                self.right = Vector3.right;
            }
            else if (skillHandler != null && skillHandler.IsAiming)
            {
                Vector3 dir = new Vector3(skillHandler.AimVector.x, skillHandler.AimVector.y, 0);
                LookAtDirection(dir);
            }
            else if (_target != null)
            {
                LookAt(_target);
            }
            else
            {
                self.right = Vector3.right;
            }

            //각도 퍼짐을 위한 rotation
            if (sequence.spread > 0)
            {
                // Spread turns self on top of the facing chosen above. A spread of 10 adds a
                // random angle between -10 and 10 degrees.
                Rotate(UnityEngine.Random.Range(-sequence.spread, sequence.spread));
            }

            Vector3 originPosition = ApplyOriginOffset(origin.position, origin.rotation);

            // Use BulletSpawnManager to spawn bullet
            Bullet bulletComponent = MMSingleton<BulletSpawnManager>.Instance.Spawn(
                bullet, originPosition, this, idx);

            // A failed spawn is logged and skipped, so no owner or direction is set for it.
            if (bulletComponent == null)
            {
                D.Warn($"Failed to spawn bullet {bullet?.name} - pool limit reached or other error");
                return;
            }

            // Call animation after bulletObject has fully initialized the sprite renderer.
            if (bulletComponent.bulletSpriteAnimator)
            {
                bulletComponent.bulletSpriteAnimator.SetDefaultAnimation(_runtimeBulletAnimation);
                bulletComponent.bulletSpriteAnimator.Play();
            }

            if (_runtimeBulletClusterData != null)
            {
                bulletComponent.ApplyBulletCluster(_runtimeBulletClusterData);
            }

            if (bulletComponent)
            {
                bulletComponent.SetOwner(owner);

                // if the bullet is to follow the player
                if (_runtimeSkillPattern.skillPositionType == SkillPositionType.FollowOwner)
                {
                    // MMGetOrAddComponent reuses a follower the bullet object already carries. The
                    // bullet tracks only the owner's position, not its rotation or scale.
                    var followComp = bulletComponent.gameObject.MMGetOrAddComponent<MMFollowTarget>();
                    followComp.Target = owner.transform;
                    followComp.FollowPosition = true;
                    followComp.InterpolatePosition = true;
                    followComp.FollowPositionSpeed = 100;
                    followComp.FollowRotation = false;
                    followComp.FollowScale= false;

                    
                }
                
                Vector3 bulletFireDirection;
                // Weapon-to-origin mode fires outward from the offset spawn centre through the
                // rotated spawn point. A zero-length result falls back to the weapon's facing.
                if (origin.isBulletDirectionWeaponToOrigin == true)
                {
                    var dirOrigin = (originPosition - self.position);
                    var dirCurrentSpawnOffset = self.rotation * _currentSpawnOffset;
                    bulletFireDirection = dirOrigin - dirCurrentSpawnOffset;
                }
                else
                {
                    bulletFireDirection = self.right;
                }

                if (bulletFireDirection.magnitude == 0f)
                {
                    D.Log($"bulletFireDirection.magnitude == 0 self.right: {self.right}");
                    bulletFireDirection = self.right;
                }

                bulletComponent.SetDirection(bulletFireDirection);
            }
        }


        /// <summary>
        /// A ratio of 0 means no turn; any other ratio scales the turn inside GetAngleTo.
        /// </summary>
        private void LookAt(Transform target, float ratio = 1f)
        {
            if (!target)
            {
                return;
            }

            if (ratio == 0)
            {
                return;
            }

            LookAtDirection(target.position - self.position, ratio);
        }

        private void LookAtDirection(Vector3 direction, float ratio = 1f)
        {
            if (ratio == 0)
            {
                return;
            }

            //self is weapon
            Rotate(GetAngleTo(self.position + direction, ratio));
        }

        /// <summary>
        /// The origin point is rotated about z by its own rotation, shifted by the spawn offset,
        /// then rotated into self's frame and placed from self's position. Example: origin (1,0)
        /// with rotation 90, zero offset and an unrotated self at (2,2) gives (2,3).
        /// </summary>
        private Vector3 ApplyOriginOffset(Vector3 origin, float rotation)
        {
            return self.position + self.rotation * (_currentSpawnOffset + Quaternion.Euler(0, 0, rotation) * origin);
        }

        /// <summary>
        /// The rotation is relative to the current facing, so the angles from GetAngleTo act as
        /// turns from self's present direction.
        /// </summary>
        private void Rotate(float angle)
        {
            self.Rotate(Vector3.forward, angle, Space.Self);
        }

        /// <summary>
        /// Returns a signed turn in degrees. The direction is taken in the owner's local space and
        /// flipped for a negative ratio, then measured against self.right. The cross product gives
        /// the sign, 180 is added when the owner faces backward on z, and the result is scaled by
        /// the ratio's magnitude. Example: self.right (1,0,0), an unrotated owner and a target
        /// straight above give 90; straight below gives -90.
        /// </summary>
        protected virtual float GetAngleTo(Vector3 target, float ratio = 1f)
        {
            if (target == self.position)
            {
                return 0;
            }

            //Owner 기준 방향
            var targetDirForPlayer = owner.transform.InverseTransformVector(target - self.position);
            targetDirForPlayer *= Mathf.Sign(ratio);

            var angle = Vector2.Angle(self.right, targetDirForPlayer);

            //Player 기준으로 바꿨더라도, 오른쪽 또는 왼쪽으로 틀어주어야함
            if (Vector3.Cross(self.right, target - self.position).z < 0)
            {
                angle *= -1;
            }

            if (owner.transform.forward.z < 0)
            {
                angle += 180;
            }

            return angle * Mathf.Abs(ratio);
        }
        #endregion

        /// <summary>
        /// Repeats Initialize's setup but does not re-create the Start subscription or change
        /// _initialized.
        /// </summary>
        protected void DebugReInitialize()
        {
            CreateRuntimeSkillStat();
            InitializeSkillPattern();

            if (!self)
            {
                self = transform;
            }

            InitializeModule();
            ResetState();

        }

    }
}
