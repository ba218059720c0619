/*
 * Moves a summoned actor toward the current hero, at a speed scaled by distance and the hero's
 * movement-speed stat, and sets its facing and Running or Idle state. A FixedUpdate loop pushes
 * the offset to the hero into MovementInput, and HandleInput applies it; the speed stat is read
 * once in Start and kept current by its change subscription.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Model;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using R3.Triggers;
using UnityEngine;

namespace TALNENIX.World
{
    public class SummonMovement : MonoBehaviour
    {
        public Subject<Vector2> MovementInput { get; } = new();
        /// <summary>
        /// Distance to the hero below which the summon stops moving.
        /// </summary>
        public float IdleThreshold = 2f;


        private float                   _movementSpeed;
        private UnityEngine.Vector3     _currentMovement;
        private SummonActor             _summonActor;

        // Start is called before the first frame update
        private void Start()
        {
            _summonActor = GetComponent<SummonActor>();

            MovementInput
                .Subscribe(HandleInput)
                .AddTo(this);

            Observable.EveryUpdate(UnityFrameProvider.FixedUpdate)
                .Subscribe(_ =>
                {
                    
                    var v = Manager.CharacterManager.Instance.CurrentHero.Actor;
                    
                    if(v)
                        MovementInput.OnNext(v.transform.position - transform.position);
                        
                }).AddTo(this);

            var movementSpeedStat = (_summonActor.Owner as HeroActor)?.runtimeStats.Records[Constant.HeroStat.MOVEMENT_SPEED_DEF_ID];
            movementSpeedStat.OnValueChanged.Subscribe(x => { _movementSpeed = x.GetValue().isFloat ? x.GetFloat() : x.GetInt(); })
                .AddTo(this);
            _movementSpeed = movementSpeedStat.GetValue();
        }

        private void HandleInput(Vector2 input)
        {
            // While attacking, input is dropped, so position and animator state stay unchanged.
            if (_summonActor.AnimatorStateMachine.Value == CharacterState.Attacking)
                return;
            var l = input.magnitude;
            if (l < IdleThreshold)
            {
                _currentMovement = Vector3.zero;
            }
            else
            {
                // With threshold 2, distance 2.5 gives 0.5/1.5 ≈ 0.33, so t ≈ 0.43; from distance
                // 3 on the ratio clamps to 1 and t is 1.1.
                var t = Mathf.Clamp01(Mathf.Abs((l - IdleThreshold) / (l - IdleThreshold*2)))+0.1f;
                _currentMovement = input.normalized * _movementSpeed * t;
            }

            // Uses fixedDeltaTime because input arrives once per FixedUpdate.
            transform.position += _currentMovement*Time.fixedDeltaTime;

            // Facing changes only while moving, so an idle summon keeps its last direction.
            if (_currentMovement.magnitude > 0f)
            {
                _summonActor.AnimationFlipped.Value = _currentMovement.x < 0f;
            }

            _summonActor.AnimatorStateMachine.Value = _currentMovement.magnitude > 0f ? CharacterState.Running : CharacterState.Idle;
        }
    }
}
