/*
 * Cast-style hero skill driven by a state machine. In Reload it fills progress toward the cooldown
 * while a target exists. In Shoot it walks the skill pattern's sequences. The bar on the skill
 * icon HUD is shown or hidden as the state changes. Initialize must run before UpdateSkill does
 * anything, because it sets the initialized flag last. Each entry into Reload marks the sequence
 * for reset, so the next Shoot restarts at sequence 0.
 */
using Dradaria;
using TALNENIX.Common;
using static TALNENIX.Common.Constant;
using TALNENIX.Model;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    public class HeroCastSkill : HeroSkill
    {
        public Transform castSkillIcon;

        public override void Initialize(HeroSkillHandler skillHandler, SkillBaseSO skillSo)
        {
            this.skillHandler = skillHandler;
            this.skillSo = skillSo;
            CreateRuntimeSkillStat();
            InitializeSkillPattern();
            if (!self)
            {
                // When no spawn transform is assigned, a child transform is created at the skill's
                // own position and used in its place.
                self = new GameObject("TempSpawnPosition").transform;
                self.SetParent(transform);
                self.transform.localPosition = Vector3.zero;
            }

            InitializeModule();
            ResetState();
            SkillIconHUD.SetIcon(this.skillSo.icon);
            // Each move into Reload flags a sequence reset for the next shot. AddTo ties the
            // subscription to this component's lifetime.
            skillState.Where(x => x == SkillStates.Reload).Subscribe(_ => _needToResetSequence = true).AddTo(this);
            ApplyFocusCurseShine();
            _initialized = true;
        }

        public override void StopSkill()
        {
            base.StopSkill();
            if (SkillIconHUD)
            {
                SkillIconHUD.HideBar();
            }
        }

        public override void StartSkill()
        {
            skillState.Value = SkillStates.Start;
            if (SkillIconHUD)
            {
                SkillIconHUD.ShowBar();
            }
        }

        public override void ResetState()
        {
            skillState.Value = SkillStates.Idle;
            skillProgress = 0f;
            isReloadingDone = false;
            if (SkillIconHUD)
            {
                SkillIconHUD.ShowBar();
            }
        }

        public override void UpdateSkill()
        {
            if (!_initialized)
            {
                return;
            }

            ProcessSkillState();
        }

        protected override void CaseSkillShoot()
        {
            // First shot after a reload: restart at sequence 0 and refill the shot count from the
            // pattern.
            if (_needToResetSequence)
            {
                _currentSequenceID = 0;
                _currentSequence = _runtimeSkillPattern.sequences[_currentSequenceID];
                _shootCount = _runtimeSkillPattern.shotsCount;
                _needToResetSequence = false;
            }
            else
            {
                DetermineNextSequence();
            }

            // With no current sequence, one shot is spent. If shots remain, the pattern restarts
            // from sequence 0; otherwise progress is cleared and the skill idles. With shotsCount
            // 3, the count goes 2 and 1 (restart each time) and then 0 (idle), so the pattern
            // plays three times.
            if (_currentSequence != null)
            {
                _activationTimeDelay = _currentSequence.activationTime;
                skillState.Value = SkillStates.DelayBeforeShoot;
            }
            else
            {
                _shootCount--;
                if (_shootCount > 0)
                {
                    _currentSequenceID = -1;
                    _currentSequence = _runtimeSkillPattern.sequences[0];
                    skillState.Value = SkillStates.Shoot;
                }
                else
                {
                    skillProgress = 0f;
                    isReloadingDone = false;
                    skillState.Value = SkillStates.Idle;
                }
            }
        }

        protected override void CaseSkillReload()
        {
            isReloadingDone = false;
            if (SkillIconHUD)
            {
                SkillIconHUD.ShowBar();
            }

            _target = _moduleTargeting.GetTarget();
            // Without a target the reload pauses: progress stays where it is and the state stays
            // Reload.
            if (!_target)
            {
                return;
            }

            // Progress grows by deltaTime divided by the cooldown, scaled by the casting speed
            // modifier. For example, a 2 s cooldown at modifier 1 adds 0.5 per second and reaches
            // 1 after 2 s.
            skillProgress += 1f / _skillStats.Records[SkillStat.COOL_TIME_DEF_ID].GetValue() * Time.deltaTime * skillHandler.GetCastingSpeedModifier(this);

            if (skillProgress >= 1f)
            {
                isReloadingDone = true;
                skillState.Value = SkillStates.Shoot;
            }
        }

        protected override void CaseSkillStop()
        {
            if (SkillIconHUD)
            {
                SkillIconHUD.HideBar();
            }
        }
    }
}
