/*
 * Holds a summon's owner, ability and reactive animation state. Inject sets the owner and looks up
 * the HeroAbility named by AbilityId in HeroAbilityManager's table, leaving Ability null when it
 * is absent. Start binds the flip and state properties to the SpriteAnimator, which plays the clip
 * named after the state. Any completed clip sets the state back to Idle.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using Dradaria.SpriteAnimators;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using R3;
using R3.Triggers;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TALNENIX.World
{
    public class SummonActor : MonoBehaviour
    {
        public string AbilityId;
        /// <summary>
        /// Setting Value plays the clip whose name matches the enum name; SummonAbility sets
        /// Attacking when a skill starts.
        /// </summary>
        public ReactiveProperty<CharacterState> AnimatorStateMachine = new(CharacterState.Idle);
        public ReactiveProperty<bool> AnimationFlipped = new(false);
        public SpriteAnimator Animator;
        public HeroAbility Ability { get; private set; }
        public Character Owner { get; private set; }

        public void Inject(Character owner)
        {
            Owner = owner;
            if (MMPersistentSingleton<HeroAbilityManager>.Instance.AbilityTable
                .TryGetValue(AbilityId, out var ability))
            {
                Ability = ability;
            }
            else
            {
                Ability = null;
            }
        }

        private void Start()
        {
            // DistinctUntilChanged passes only real flips on to the animator.
            AnimationFlipped
                .DistinctUntilChanged()
                .Subscribe(flipped => { Animator.Flip(flipped); })
                .AddTo(this);

            // A ReactiveProperty emits its current value on subscribe, so Idle plays as soon as
            // Start runs.
            AnimatorStateMachine
                .Subscribe(x => { Animator.Play(x.ToString(), 0); })
                .AddTo(this);

            Animator.OnAnimationComplete
                .Select(x => x.name == CharacterState.Attacking.ToString())
                .Subscribe(_ => AnimatorStateMachine.Value = CharacterState.Idle)
                .AddTo(this);
        }
    }
}
