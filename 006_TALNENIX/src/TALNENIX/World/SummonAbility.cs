/*
 * Drives a summon's repeated skill use. On Start it takes the owner hero's skill handler and the
 * summon ability's cooldown, then rebuilds a repeating timer whenever the hero's ability-haste
 * stat changes. Each tick pushes into _onSkillActive, which spawns a random equipped skill of the
 * owner at the summon's attachment points, and the summon plays its attack animation when that
 * skill starts. The timer ends on disable, and the subscriptions are tied to this component.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Model;
using MoreMountains.TopDownEngine;
using MyBox;
using R3;
using R3.Triggers;
using UnityEngine;

namespace TALNENIX.World
{
    public class SummonAbility : MonoBehaviour
    {
        public float CoolDown = 5f;
        private readonly Subject<Unit> _onSkillActive = new();
        public Transform NormalSkillAttachment;
        public Transform CastingSkillAttachment;
        private SummonActor _summonActor;
        private HeroSkillHandler _skillHandler;
        private IDisposable _abilityUpdateRoutine;

        private void Start()
        {
            _summonActor = GetComponent<SummonActor>();

            // Requires a SummonActor on this object whose Owner, set by Inject before Start runs,
            // is a HeroActor.
            _skillHandler = (_summonActor.Owner as HeroActor).skillHandler;

            // The base cooldown is the ability's EffectValue when Inject found an ability;
            // otherwise the serialized 5 s default stays.
            if (_summonActor.Ability != null) CoolDown = _summonActor.Ability.EffectValue;

            var hasteRecord = (_summonActor.Owner as HeroActor)?.runtimeStats
                .Records[Constant.HeroStat.ABILITY_HASTE_DEF_ID];

            
            // Int and float stat values are both turned into a float before the interval is
            // rebuilt.
            hasteRecord.OnValueChanged
                .Subscribe(x => { UpdateAbilityCoolTime(x.GetValue().isFloat? x.GetFloat() : x.GetInt()); })
                .AddTo(this);

            _onSkillActive
                .Subscribe(_ => { ActiveSkill(); })
                .AddTo(this);

            // Applies the current haste right away, so the timer starts without waiting for a
            // change.
            UpdateAbilityCoolTime(hasteRecord.GetValue());
        }

        private void UpdateAbilityCoolTime(float abilityHaste)
        {
            // Haste scales the cooldown by 100/(100+haste), rounded to 4 places: a 5 s base with
            // 25 haste gives 0.8 × 5 = 4 s, and 0 haste keeps 5 s.
            var cooldown = CoolDown * (float)System.Math.Round(100f / (100f + abilityHaste), 4);
            // The old timer is disposed first, so a haste change never leaves two intervals
            // firing.
            _abilityUpdateRoutine?.Dispose();
            // TakeUntil ends the interval on disable; only Start and haste changes create a new
            // one.
            _abilityUpdateRoutine = Observable.Interval(TimeSpan.FromSeconds(cooldown))
                .TakeUntil(this.OnDisableAsObservable())
                .Subscribe(_ =>
                {
                    _onSkillActive.OnNext(Unit.Default);
                })
                .AddTo(this);
        }

        private void ActiveSkill()
        {
            // Nothing is cast while the owner has no equipped skills.
            if (_skillHandler.equippedSkills.Count == 0) return;
            var skill = _skillHandler.equippedSkills.GetRandom();

            // A new skill object is spawned on each tick and destroyed when it reports Stop.
            var newSkill = Instantiate(skill.skillSo.skillPrefab);

            newSkill.skillState
                .AsObservable()
                .TakeUntil(this.OnDisableAsObservable())
                .Subscribe(state =>
                {
                    switch (state)
                    {
                        case SkillStates.Start:
                            // The summon switches to its attacking animation when the spawned
                            // skill starts.
                            _summonActor.AnimatorStateMachine.Value = CharacterState.Attacking;
                            break;
                        case SkillStates.Stop:
                            Destroy(newSkill.gameObject);
                            break;
                    }
                });
            
            // The skill's owner is the hero, not the summon.
            newSkill.SetOwner(_summonActor.Owner);
            newSkill.Initialize(_skillHandler, skill.skillSo);

            if (newSkill.skillSo.actionType == SkillActionType.Casting)
            {
                newSkill.transform.parent = CastingSkillAttachment;
                (newSkill as HeroCastSkill)?.SkillIconHUD.HideBar();
            }
            else
            {
                newSkill.transform.parent = NormalSkillAttachment;
            }

            // Setting parent keeps the world position, so the local position is zeroed to sit
            // exactly on the attachment, and the rotation is reset in world space.
            newSkill.transform.localPosition = Vector3.zero;
            newSkill.transform.rotation = Quaternion.Euler(0, 0, 0);
            newSkill.ForcePlaySkillSequence();
        }
        
    }
}
