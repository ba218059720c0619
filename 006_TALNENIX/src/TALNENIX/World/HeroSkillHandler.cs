/*
 * A character ability that owns the hero's equipped skill instances, ticks them from input every
 * frame, and drives a three-phase casting animation. HandleInput goes through HandleSkills, which
 * moves each skill from Stop to Idle, then StartSkill, then UpdateSkill, or stops it when it is
 * not allowed to run. AddSkill and RemoveSkill, also reached through HeroSkillEvent Equip and
 * Remove, instantiate or destroy skill prefabs and keep a replaced type at its old slot.
 * ProcessAbility checks whether a casting skill is reloading and moves _castingState through
 * Start, Loop and End. It also advances a normalized progress value that UpdateAnimator writes to
 * the animator alongside a per-phase offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Loot;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX.World
{
    public class HeroSkillHandler : CharacterAbility
    {
        /// <summary>
        /// Times in seconds within CastingAnimationClip. Initialization divides each one by the
        /// clip length; for example, 0.52 s of a 2.6 s clip becomes 0.2.
        /// </summary>
        public float CastingStartDuration = 0.52f;
        public float CastingLoopOffset = 0.52f;
        public float CastingLoopDuration = 1.55f;
        public float CastingEndOffset = 2f;
        public float CastingEndDuration = 0.52f;
        
        public Transform normalSkillAttachment;
        public Transform castingSkillAttachment;
        public List<HeroSkill> equippedSkills = new List<HeroSkill>();

        public AnimationClip CastingAnimationClip;
        /// <summary>
        /// Defaults to 0, so the Start phase offset is 0 unless this is set.
        /// </summary>
        public float CastingStartOffset;

        /// <summary>
        /// Null when the owning character is not a HeroActor, and several members below dereference
        /// it without a check.
        /// </summary>
        public HeroActor Hero => _character as HeroActor;
        public RuntimeStatsContainer HeroStats { get; set; }

        //lootActor
        public LootActor lootActor;
        
        //animation parameter
        private const string _castingAnimationParameterName = "Casting";
        private const string _castingAnimationLoopProgressParameterName = "CastingLoopProgress";
        private const string _castingAnimationLoopOffsetParameterName = "CastingLoopOffset";
        
        /// <summary>
        /// Hashes filled by RegisterAnimatorParameter and used by UpdateAnimator.
        /// </summary>
        private int _castingAnimationParameter;
        private int _castingAnimationLoopProgressParameter;
        private int _castingAnimationLoopOffsetParameter;
        
        private MMStateMachine<CastingState> _castingState;
        
        /// <summary>
        /// The clip length in seconds. It is assigned only when CastingAnimationClip is set.
        /// </summary>
        private float _totalCastingDuration;
        
        private float _normalizedCastingStartOffset;
        private float _normalizedCastingStartDuration;
        private float _normalizedCastingLoopOffset;
        private float _normalizedCastingLoopDuration;
        private float _normalizedCastingEndOffset;
        private float _normalizedCastingEndDuration;
        
        /// <summary>
        /// The normalized offset of the current casting phase, chosen in OnCastingStateChange.
        /// </summary>
        private float _animationLoopOffset;
        /// <summary>
        /// Normalized progress within the current phase. It is reset to 0 on every casting state
        /// change.
        /// </summary>
        private float _animationProgress;
        /// <summary>
        /// The casting result from the last UpdateCastingState. ProcessAbility clears it while the
        /// hero walks or runs, so the animator's Casting bool stays false during movement.
        /// </summary>
        private bool _isCasting;

        /// <summary>
        /// A dead zone of 0.1 on the aim stick. Below it the hero counts as not aiming.
        /// </summary>
        public bool IsAiming => AimVector.magnitude > 0.1f;
        public Vector2 AimVector
        {
            get
            {
                // With no skills, or when the ability is not permitted, the aim reads as zero, so
                // IsAiming is false.
                if (equippedSkills.Count <= 0 || !AbilityPermitted)
                {
                    return Vector2.zero;
                }
                
                if (_inputManager != null)
                {
                    return _inputManager.SecondaryMovement;
                }
                
                return Vector2.zero;
            }
        }
        
        public GoldFishPower GoldFishPower { get; private set; }

        public readonly float MOVEMENT_CASTING_SPEED_MODIFIER = 0.9f;
        public readonly float DEFAULT_CASTING_SPEED_MODIFIER = 1.30f;
        public readonly float GOLD_FISH_CASTING_SPEED_MODIFIER = 1.5f;
        
        /// <summary>
        /// Non-casting skills always get 1.3. Casting skills get 1.5 while the GoldFish ability
        /// plays, even when the hero is moving; otherwise they get 0.9 while walking or running and
        /// 1.3 while standing still.
        /// </summary>
        public float GetCastingSpeedModifier(HeroSkill skill)
        {
            if(skill.skillSo.actionType != SkillActionType.Casting)
            {
                return DEFAULT_CASTING_SPEED_MODIFIER;
            }
            
            if(GoldFishPower != null && GoldFishPower.IsAbilityPlaying)
            {
                return GOLD_FISH_CASTING_SPEED_MODIFIER;
            }
            
            if(
                Hero.MovementState.CurrentState is CharacterStates.MovementStates.Running
                    or CharacterStates.MovementStates.Walking)
            {
                return MOVEMENT_CASTING_SPEED_MODIFIER;
            }

            return DEFAULT_CASTING_SPEED_MODIFIER;
        }

        protected override void PreInitialization()
        {
            base.PreInitialization();
            // true turns on state-change events for this machine; OnCastingStateChange is attached
            // to its OnStateChange in OnEnable.
            _castingState = new MMStateMachine<CastingState>(gameObject, true);
        }

        protected override void Initialization()
        {
            base.Initialization();

            // Guards against the serialized list being null before any skill is added.
            if (equippedSkills == null)
            {
                equippedSkills = new List<HeroSkill>();
            }
            
            _character = this.gameObject.GetComponentInParent<Character>();
            // May be null; GetCastingSpeedModifier checks for that before use.
            GoldFishPower = _character.GetComponentInChildren<GoldFishPower>();
            
            // Without a clip, every normalized timing stays 0.
            if (CastingAnimationClip)
            {
                _totalCastingDuration = CastingAnimationClip.length;
                _normalizedCastingStartOffset = CastingStartOffset / _totalCastingDuration;
                _normalizedCastingStartDuration = CastingStartDuration / _totalCastingDuration;
                _normalizedCastingLoopOffset = CastingLoopOffset / _totalCastingDuration;
                _normalizedCastingLoopDuration = CastingLoopDuration / _totalCastingDuration;
                _normalizedCastingEndOffset = CastingEndOffset / _totalCastingDuration;
                _normalizedCastingEndDuration = CastingEndDuration / _totalCastingDuration;
            }
        }

        /// <summary>
        /// Order matters. The casting state is updated first, then cleared by movement, then the
        /// progress is advanced. While a casting skill reloads during movement, each frame
        /// therefore sees _isCasting false again and re-enters Start.
        /// </summary>
        public override void ProcessAbility()
        {
            base.ProcessAbility();
            
            UpdateCastingState();

            if (Hero.MovementState.CurrentState is CharacterStates.MovementStates.Running
                or CharacterStates.MovementStates.Walking)
            {
                _isCasting = false;
            }
            
            UpdateCastingLoopProgress();
        }

        protected override void InternalHandleInput()
        {
            // AI characters, and characters without an input manager, have all their skills
            // stopped on every frame instead of being ticked.
            if(_inputManager == null || _character.CharacterType == Character.CharacterTypes.AI)
            {
                StopAllSkill();
                return;
            }
            HandleInput();
        }

        protected override void HandleInput()
        {
            // Skips the whole tick without stopping skills when the ability is unauthorized or the
            // character is not in the Normal condition.
            if (!AbilityAuthorized
                || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal)
                || (equippedSkills == null))
            {
                return;
            }
            HandleSkills();
        }

        public void StopAllSkill()
        {
            foreach (var skill in equippedSkills)
            {
                skill.StopSkill();
            }
        }
        
        public void ResetAllSkillProgress()
        {
            for (var index = 0; index < equippedSkills.Count; index++)
            {
                equippedSkills[index].ResetState();
            }
        }

        /// <summary>
        /// Availability is decided per skill: the ability must be permitted, the dungeon must be
        /// playing when the scene is a dungeon, and casting skills must not meet a CurseOfSilence.
        /// </summary>
        void HandleSkills()
        {
            foreach (var skill in equippedSkills)
            {
                bool isSkillAvailable = AbilityPermitted;
                
                if (SceneNavigator.Instance.IsDungeon)
                {
                    isSkillAvailable &= DungeonManager.Instance.IsPlaying;
                }
                
                // Unity's bool conversion of the skill skips null or destroyed entries entirely;
                // they are neither ticked nor stopped.
                if (skill && isSkillAvailable)
                {
                    if (skill.skillSo.actionType == SkillActionType.Casting)
                    {
                        if (Hero.curseActors.TryGetValue(
                                CurseType.CurseOfSilence, out var curse))
                        {
                            isSkillAvailable = false;
                        }
                    }
                    
                    if (isSkillAvailable)
                    {
                        // A stopped skill only returns to Idle on this frame, so StartSkill runs
                        // on the next one.
                        if (skill.skillState.Value == SkillStates.Stop)   // StopSkill(UI, 일시정지)
                        {
                            skill.skillState.Value = SkillStates.Idle;
                        }
                        else if (skill.skillState.Value == SkillStates.Idle)      // Skill 실행    
                        {
                            skill.StartSkill();
                        }
                        else
                        {
                            skill.UpdateSkill();
                        }
                    }
                    else
                    {
                       // StopSkill is called on every frame that the skill stays unavailable.
                       skill.StopSkill();
                    }
                }
            }
        }

        /// <summary>
        /// Spawns loot with argument 0, and only if a lootActor is assigned.
        /// </summary>
        public void PlayResourceGamble()
        {
            if (lootActor)
                lootActor.SpawnLoot(0);
        }
        
        /// <summary>
        /// Keeps at most one skill per HeroSkillType. For example, with [A, B, C], adding a new B
        /// removes the old B at index 1 and inserts the new one back at index 1, giving [A, B', C].
        /// A new type is appended to the end.
        /// </summary>
        public void AddSkill(SkillBaseSO skillSo)
        {
            if (skillSo == null)
                return;

            var skillDuplicationType = -1;
            
            for (int i = 0; i < equippedSkills.Count; i++)
            {
                if (equippedSkills[i].skillSo.type == skillSo.type)
                {
                    skillDuplicationType = i;
                    RemoveSkill(skillSo.type);
                    break;
                }
            }
            
            // The prefab copy gets its owner and is initialized before it is re-parented, named
            // and stored.
            var loadSkill = Instantiate(skillSo.skillPrefab);
            loadSkill.SetOwner(_character);
            loadSkill.Initialize(this, skillSo);
            
            loadSkill = RepositioningSkill(loadSkill);
            
            if (skillDuplicationType != -1)
            {
                equippedSkills.Insert(skillDuplicationType, loadSkill);
            }
            else
            {
                equippedSkills.Add(loadSkill);
            }
            
            // Both events fire after the list is updated, so listeners see the new list.
            SkillHandlerUpdateEvent.Trigger(loadSkill, equippedSkills);
            HeroSkillEvent.Trigger(HeroSkillEventTypes.OnSkillAdded, skillSo);
        }

        /// <summary>
        /// Destroys and removes only the first skill of the given type. Nothing happens if no skill
        /// matches.
        /// </summary>
        public void RemoveSkill(HeroSkillType types)
        {
            if (equippedSkills != null)
            {
                for (var i = 0; i < equippedSkills.Count; i++)
                {
                    if (equippedSkills[i].skillSo.type == types)
                    {
                        var skill = equippedSkills[i];
                        if (skill != null)
                        {
                            Destroy(skill.gameObject);
                            equippedSkills.Remove(skill);
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether any equipped skill already has the given type.
        /// </summary>
        bool CheckSameSkillType(HeroSkillType type)
        {
            for (int index = 0; index < equippedSkills.Count; index++)
            {
                if (equippedSkills[index].skillSo.type == type)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void EmptySkill()
        {
            if (equippedSkills != null)
            {
                // Walks from the end, as each RemoveSkill destroys a skill and shrinks the list.
                for (int i = equippedSkills.Count - 1; i >= 0; i--)
                {
                    RemoveSkill(equippedSkills[i].skillSo.type);
                }

                // Empties the list even when an entry was not removed by RemoveSkill.
                equippedSkills.Clear();
            }
        }

        /// <summary>
        /// Casting skills are attached under castingSkillAttachment and all others under
        /// normalSkillAttachment. Each is placed at local zero with identity world rotation and
        /// named "&lt;type&gt;_lv&lt;level&gt;", for example "&lt;type&gt;_lv2".
        /// </summary>
        HeroSkill RepositioningSkill(HeroSkill newSkill)
        {
            if (newSkill.skillSo.actionType == SkillActionType.Casting)
            {
                newSkill.transform.parent = castingSkillAttachment;
            }
            else
            {
                newSkill.transform.parent = normalSkillAttachment;
            }
            newSkill.transform.localPosition = Vector3.zero;
            newSkill.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            newSkill.gameObject.name = newSkill.skillSo.type.ToString() + "_lv" + newSkill.skillSo.level;
            return newSkill;
        }

        /// <summary>
        /// These names must match parameters in the character's animator controller.
        /// </summary>
        protected override void InitializeAnimatorParameters()
        {
            RegisterAnimatorParameter(_castingAnimationParameterName, AnimatorControllerParameterType.Bool, out _castingAnimationParameter);
            RegisterAnimatorParameter(_castingAnimationLoopProgressParameterName, AnimatorControllerParameterType.Float, out _castingAnimationLoopProgressParameter);
            RegisterAnimatorParameter(_castingAnimationLoopOffsetParameterName, AnimatorControllerParameterType.Float, out _castingAnimationLoopOffsetParameter);
        }

        public override void UpdateAnimator()
        {
            _animator.UpdateAnimatorBool(_castingAnimationParameter, _isCasting, _character._animatorParameters, _character.RunAnimatorSanityChecks);
            _animator.UpdateAnimatorFloat(_castingAnimationLoopProgressParameter, _animationProgress, _character._animatorParameters, _character.RunAnimatorSanityChecks);
            _animator.UpdateAnimatorFloat(_castingAnimationLoopOffsetParameter, _animationLoopOffset, _character._animatorParameters, _character.RunAnimatorSanityChecks);
        }
        
        /// <summary>
        /// Forces only the Casting bool off; the two float parameters keep their last values.
        /// </summary>
        public void UpdateAnimatorWhenNotValid()
        {
            _animator.UpdateAnimatorBool(_castingAnimationParameter, false, _character._animatorParameters, _character.RunAnimatorSanityChecks);
        }
        
        /// <summary>
        /// A cast beginning enters Start and a cast ending enters End. Loop follows once Start has
        /// played through; End holds until the next cast.
        /// </summary>
        void UpdateCastingState()
        {
            // Casting means any equipped Casting skill currently in the Reload state.
            var isCurrentlyCasting = IsHeroCastingSkill();

            if (isCurrentlyCasting != _isCasting) // state change
            {
                if (isCurrentlyCasting)
                {
                    _castingState.ChangeState(CastingState.Start);
                }
                else
                {
                    _castingState.ChangeState(CastingState.End);
                }
                
                _isCasting = isCurrentlyCasting;
            }
            else if (_castingState.CurrentState == CastingState.Start && _animationProgress > _normalizedCastingStartDuration)
            {
                // With a start duration of 0.2, progress keeps growing while it is at most 0.2,
                // overshoots once, and this branch then moves the machine to Loop on the next
                // frame.
                _castingState.ChangeState(CastingState.Loop);
            }
        }

        void UpdateCastingLoopProgress()
        {
            // The frame time as a fraction of the clip. For example, a 0.02 s frame in a 2.6 s
            // clip gives about 0.0077.
            var delta = Time.deltaTime / _totalCastingDuration;
            switch (_castingState.CurrentState)
            {
                case CastingState.Start:
                    if (_animationProgress <= _normalizedCastingStartDuration)
                    {
                        _animationProgress += delta;
                    }
                    break;
                
                case CastingState.Loop:
                    // Loop wraps back to 0 at the normalized loop duration. Start and End instead
                    // stop advancing once they pass their own duration and hold there.
                    _animationProgress += delta;
                    if (_animationProgress >= _normalizedCastingLoopDuration)
                    {
                        _animationProgress = 0;
                    }
                    break;
                
                case CastingState.End:
                    if (_animationProgress <= _normalizedCastingEndDuration)
                    {
                        _animationProgress += delta;
                    }
                    break;
                default:
                    return;
            }
        }

        bool IsHeroCastingSkill()
        {
            foreach (var skill in equippedSkills)
            {
                if (skill.skillSo.actionType == SkillActionType.Casting
                    && skill.skillState.Value == SkillStates.Reload)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each phase restarts progress at 0 and switches the animator offset to that phase's
        /// normalized offset.
        /// </summary>
        void OnCastingStateChange()
        {
            switch (_castingState.CurrentState)
            {
                case CastingState.Start:
                    _animationProgress = 0;
                    _animationLoopOffset = _normalizedCastingStartOffset;
                    break;
            
                case CastingState.Loop:
                    _animationProgress = 0;
                    _animationLoopOffset = _normalizedCastingLoopOffset;
                    break;
                
                case CastingState.End:
                    _animationProgress = 0;
                    _animationLoopOffset = _normalizedCastingEndOffset;
                    break;
                default:
                    return;
            }
        }
        
        protected override void OnDeath()
        {
            base.OnDeath();
            // Destroys every equipped skill when the hero dies.
            EmptySkill();
        }
        
        /// <summary>
        /// Equip goes through AddSkill, so equipping a type that is already held replaces it.
        /// </summary>
        void OnHeroSkillEvent(HeroSkillEventTypes type, SkillBaseSO skillData)
        {
            switch (type)
            {
                case HeroSkillEventTypes.Equip:
                    this.AddSkill(skillData);
                    break;
                
                case HeroSkillEventTypes.Remove:
                    this.RemoveSkill(skillData.type);
                    break;
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();

            HeroSkillEvent.Register(this.OnHeroSkillEvent);
            // Balanced by OnDisable so that a disabled handler receives no skill events or casting
            // callbacks.
            _castingState.OnStateChange += OnCastingStateChange;
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            
            HeroSkillEvent.Unregister(this.OnHeroSkillEvent);
            _castingState.OnStateChange -= OnCastingStateChange;
        }
    }
}
