/*
 * Runs a skill that transforms the hero for a set time when it would first shoot, instead of
 * firing. Transform and detransform go through two subjects whose subscriptions are filtered on
 * _isTransforming and drop new events while one is still running. Transforming plays a feedback,
 * adds movement and armour modifiers and swaps in the transformed skill data. While transformed,
 * the base skill logic runs until _transformLapse reaches _transformDuration, and then the reverse
 * step restores the original data. Most overrides branch on _isTransforming: untransformed runs
 * this class's charge-up logic, transformed defers to HeroSkill.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Threading;

using UnityEngine;

using R3;

using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Manager;
using TALNENIX.Model;

using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using TALNENIX.World;

namespace TALNENIX.World
{
    public class HeroTransformSkill : HeroSkill
    {
        /// <summary>
        /// The untransformed skill data; it keeps supplying keys, feedback prefabs and damage stats
        /// even while the transformed data is active.
        /// </summary>
        private TransformSkillSO _originSkillSo;

        private bool _isTransforming = false;

        public float _transformDuration;
        public float _transformLapse;

        public int _additionalMovement;
        public int _additionalArmour;

        private Subject<Unit> OnTransform = new();
        private Subject<Unit> OnDeTransform = new();

        private void ActiveTransform() =>
            OnTransform.OnNext(Unit.Default);

        private void DeActiveTransform() =>
            OnDeTransform.OnNext(Unit.Default);

        /// <summary>
        /// Rebuilds stats, pattern and modules from the given data and replaces the previous state
        /// subscription. Untransformed, the sequence resets on entering Reload; transformed, on
        /// entering Start. ResetState runs last and uses _isTransforming as the caller left it, so
        /// it takes the matching branch.
        /// </summary>
        private void ApplySkillSo(SkillBaseSO skillSo)
        {
            this.skillSo = skillSo;
            SkillIconHUD.SetIcon(this.skillSo.icon);

            CreateRuntimeSkillStat();
            InitializeSkillPattern();

            InitializeModule();

            _disposable?.Dispose();

            if (!_isTransforming)
            {
                _disposable = skillState
                    .Where(x => x == SkillStates.Reload)
                    .Subscribe(_ => _needToResetSequence = true)
                    .AddTo(this);

                ApplyFocusCurseShine();
            }
            else
            {
                _disposable = skillState
                    .Where(x => x == SkillStates.Start)
                    .Subscribe(_ => _needToResetSequence = true)
                    .AddTo(this);
            }

            ResetState();
        }

        /// <summary>
        /// _initialized stays false until setup ends, so UpdateSkill does nothing in the meantime.
        /// Ability values missing from the table leave the serialized field values in place.
        /// Movement and armour values are truncated to int, so 1.7 becomes 1.
        /// </summary>
        public override void Initialize(HeroSkillHandler skillHandler, SkillBaseSO skillSo)
        {
            _initialized = false;
            this.skillHandler = skillHandler;
            _originSkillSo = skillSo as TransformSkillSO;

            if (MMPersistentSingleton<HeroAbilityManager>.Instance
                .AbilityTable.TryGetValue(_originSkillSo.TransformDurationKey, out var transformDurationAbility))
            {
                _transformDuration = transformDurationAbility.EffectValue;
            }

            if (MMPersistentSingleton<HeroAbilityManager>.Instance
                .AbilityTable.TryGetValue(_originSkillSo.AdditionalMovementKey, out var additionalMovementAbility))
            {
                _additionalMovement = (int)additionalMovementAbility.EffectValue;
            }

            if (MMPersistentSingleton<HeroAbilityManager>.Instance
                .AbilityTable.TryGetValue(_originSkillSo.AdditionalArmourKey, out var additionalArmourAbility))
            {
                _additionalArmour = (int)additionalArmourAbility.EffectValue;
            }

            // Without a spawn point, an empty child at this object's origin is created to serve as
            // one.
            if (self == null)
            {
                self = new GameObject("TempSpawnPosition").transform;
                self.SetParent(this.transform);
                self.transform.localPosition = Vector3.zero;
            }

            ApplySkillSo(_originSkillSo);

            
            InitializeAnimatorParameters();

            // Drop ignores further transform requests while one is still awaiting, so repeated
            // Shoot frames during the feedback delay don't stack.
            OnTransform
                .AsObservable()
                .Where(_ => !_isTransforming)
                .SubscribeAwait(async (_, ct) 
                => await OnTransformEvent(ct), AwaitOperation.Drop)
                .AddTo(this);

            OnDeTransform
                .AsObservable()
                .Where(_ => _isTransforming)
                .SubscribeAwait(async (_, ct) 
                => await OnDeTransformEvent(ct), AwaitOperation.Drop)
                .AddTo(this);

            _initialized = true;
        }

        /// <summary>
        /// Damage and range come from the original data's stat overrides. The transformed state
        /// begins only after the sprite animation's duration, so the timer and modifiers start
        /// after the effect. If the wait is cancelled, the remaining lines don't run and the hero
        /// stays untransformed.
        /// </summary>
        private async UniTask OnTransformEvent(CancellationToken cancellationToken)
        {
            var spawnPos = skillHandler.Hero.transform.position;

            var feedback = GameObject.Instantiate(_originSkillSo.TransformFeedback);
            var damageFeedbck = feedback.GetFeedbackOfType<MMF_Damage>();
            if (damageFeedbck != null)
            {
                damageFeedbck.Hero = skillHandler.Hero;

                damageFeedbck.DamageRate = _originSkillSo
                    .statsContainer
                    .GetOverride(SkillStat.ATTACK_WEIGHT_DEF_ID).GetFloat();

                damageFeedbck.Range = _originSkillSo
                    .statsContainer
                    .GetOverride(SkillStat.RANGE_DEF_ID).GetFloat();
            }
            feedback.transform.position = spawnPos;
            feedback.Initialization();
            feedback.PlayFeedbacks(spawnPos);
            var spriteAniController = feedback.GetFeedbackOfType<MMF_SpriteAnimatorPlayer>();
            if(spriteAniController != null)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(spriteAniController.FeedbackDuration), cancellationToken: cancellationToken);
            }

            _isTransforming = true;
            _transformLapse = 0; // 기간 시작

            skillHandler.HeroStats.SetModifier(HeroStat.MOVEMENT_SPEED_DEF_ID, _originSkillSo.AdditionalMovementKey, OperatorType.Add, _additionalMovement);
            // Armour is multiplied, not added, by one plus the integer value; 0 leaves it as it is.
            skillHandler.HeroStats.SetModifier(HeroStat.ARMOUR_DEF_ID, _originSkillSo.AdditionalArmourKey, OperatorType.Multiply, _additionalArmour);

            // This pattern matches whenever the field is non-null; it loads the transformed data
            // with _isTransforming already true.
            if (_originSkillSo is { } originSkillSo)
            {
                ApplySkillSo(originSkillSo.TransformedSkill);
            }

            SkillIconHUD.HideBar();
        }

        /// <summary>
        /// Mirrors the transform step: it waits for the feedback animation and clears the flag. It
        /// then removes the modifiers under the same keys and reloads the original data, so
        /// ApplySkillSo takes the untransformed branch. Finally it destroys the feedback object.
        /// </summary>
        private async UniTask OnDeTransformEvent(CancellationToken cancellationToken)
        {
            var spawnPos = skillHandler.Hero.transform.position;

            var detransformFeedback = GameObject.Instantiate(_originSkillSo.DetransformFeedback);
            var damageFeedbck = detransformFeedback.GetFeedbackOfType<MMF_Damage>();
            if (damageFeedbck != null)
            {
                damageFeedbck.Hero = skillHandler.Hero;

                damageFeedbck.DamageRate = _originSkillSo
                    .statsContainer
                    .GetOverride(SkillStat.ATTACK_WEIGHT_DEF_ID).GetFloat();

                damageFeedbck.Range = _originSkillSo
                    .statsContainer
                    .GetOverride(SkillStat.RANGE_DEF_ID).GetFloat();
            }
            detransformFeedback.transform.position = spawnPos;
            detransformFeedback.Initialization();
            detransformFeedback.PlayFeedbacks(spawnPos);
            var spriteAniController = detransformFeedback.GetFeedbackOfType<MMF_SpriteAnimatorPlayer>();
            if (spriteAniController != null)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(spriteAniController.FeedbackDuration), cancellationToken: cancellationToken);
            }

            _isTransforming = false;

            skillHandler.HeroStats.RemoveModifier(HeroStat.MOVEMENT_SPEED_DEF_ID, _originSkillSo.AdditionalMovementKey, OperatorType.Add);
            skillHandler.HeroStats.RemoveModifier(HeroStat.ARMOUR_DEF_ID, _originSkillSo.AdditionalArmourKey, OperatorType.Multiply);

            ApplySkillSo(_originSkillSo);

            SkillIconHUD.ShowBar();

            MonoBehaviour.Destroy(detransformFeedback.gameObject);
        }

        public override void StopSkill()
        {
            base.StopSkill();

            if (!_isTransforming)
            {
                if (SkillIconHUD)
                {
                    SkillIconHUD.HideBar();
                }
            }
        }

        /// <summary>
        /// While transformed, this enters Start directly instead of running the base start.
        /// </summary>
        public override void StartSkill()
        {
            if (_isTransforming)
            {
                skillState.Value = SkillStates.Start;

                if (!_isTransforming)
                {
                    if (SkillIconHUD)
                    {
                        SkillIconHUD.ShowBar();
                    }
                }
            }
            else
            {
                base.StartSkill();
            }
        }
        /// <summary>
        /// Untransformed, this resets locally and shows the HUD bar; transformed, it defers to the
        /// base reset.
        /// </summary>
        public override void ResetState()
        {
            if (!_isTransforming)
            {
                skillState.Value = SkillStates.Idle;
                skillProgress = 0;
                isReloadingDone = false;

                if (SkillIconHUD)
                {
                    SkillIconHUD.ShowBar();
                }
            }
            else
            {
                base.ResetState();
            }
        }

        /// <summary>
        /// Untransformed, this runs the state machine directly. Transformed, it adds up elapsed
        /// time and requests detransform once that reaches the duration; before then it runs the
        /// base update. Example: a duration of 10 at 60 fps gives about 600 frames. Repeated
        /// requests during the detransform wait are dropped by its subscription. The animator bool
        /// is refreshed every frame either way.
        /// </summary>
        public override void UpdateSkill()
        {
            if (!_initialized)
                return;

            if (!_isTransforming)
            {
                ProcessSkillState();
            }
            else
            {
                _transformLapse += Time.deltaTime;
                if (_transformLapse >= _transformDuration)
                {
                    DeActiveTransform();
                }
                else
                {
                    base.UpdateSkill();
                }
            }

            UpdateAnimator();
        }

        /// <summary>
        /// Untransformed, this always charges first. Transformed, it needs a target from the
        /// targeting module, or it idles.
        /// </summary>
        protected override void CaseSkillStart()
        {
            if (!_isTransforming)
            {
                skillState.Value = SkillStates.Reload;
            }
            else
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
        }

        /// <summary>
        /// Reaching Shoot while untransformed triggers the transformation instead of firing.
        /// </summary>
        protected override void CaseSkillShoot()
        {
            if (!_isTransforming)
            {
                ActiveTransform();
            }
            else
            {
                base.CaseSkillShoot();
            }
        }

        /// <summary>
        /// The untransformed charge adds one over the cool-time stat per second and shows the HUD
        /// bar while it fills.
        /// </summary>
        protected override void CaseSkillReload()
        {
            if (!_isTransforming)
            {
                isReloadingDone = false;
                if (SkillIconHUD)
                {
                    SkillIconHUD.ShowBar();
                }

                skillProgress += 1 / _skillStats.Records[SkillStat.COOL_TIME_DEF_ID].GetValue() * Time.deltaTime;

                if (skillProgress >= 1)
                {
                    isReloadingDone = true;
                    skillState.Value = SkillStates.Shoot;
                }
            }
            else
            {
                base.CaseSkillReload();
            }
        }

        /// <summary>
        /// Untransformed, stopping only hides the HUD bar.
        /// </summary>
        protected override void CaseSkillStop()
        {
            if (!_isTransforming)
            {
                if (SkillIconHUD)
                {
                    SkillIconHUD.HideBar();
                }
            }
            else
            {
                base.CaseSkillStop();
            }
        }

        private void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter(_transformingParameterName, AnimatorControllerParameterType.Bool, out _transformingParameter);
        }

        /// <summary>
        /// The hash is always produced, but it joins the owner's parameter list only when the
        /// animator exists and has a parameter of that name and type.
        /// </summary>
        private void RegisterAnimatorParameter(string parameterName, AnimatorControllerParameterType parameterType, out int parameter)
        {
            parameter = Animator.StringToHash(parameterName);
            if (owner._animator == null)
            {
                return;
            }
            else if (!owner._animator.MMHasParameterOfType(parameterName, parameterType))
            {
                return;
            }
            owner._animatorParameters.Add(parameter);
        }

        private void UpdateAnimator()
        {
            owner._animator.UpdateAnimatorBool(_transformingParameter, _isTransforming, owner._animatorParameters, owner.RunAnimatorSanityChecks);
        }

        private const string _transformingParameterName = "Transforming";

        private int _transformingParameter;

        private IDisposable _disposable;
    }
}
