using System.Collections.Generic;
using TALNENIX;
using TALNENIX.Manager;
using TweenPlayables;
using UnityEngine;
using UnityEngine.Playables;

namespace TALNENIX
{
    public class ActorTweenTransformMixerBehavior : PlayableBehaviour
    {
        private readonly List<ScriptPlayable<ActorTweenTransformBehavior>> playables
            = new List<ScriptPlayable<ActorTweenTransformBehavior>>();

        private readonly Vector3ValueMixer positionMixer = new Vector3ValueMixer();
        private readonly Vector3ValueMixer rotationMixer = new Vector3ValueMixer();
        private readonly Vector3ValueMixer scaleMixer = new Vector3ValueMixer();

        private Transform target;
    
        // Target type settings
        private TransformTargetType targetType;

        // Direction settings
        private FaceDirection targetFaceDirection = FaceDirection.Right;
        private bool hasDirectionControl;
        private float totalDirectionWeight;

        public void SetTargetType(TransformTargetType type)
        {
            targetType = type;
        }

        /// <summary>
        /// Clears the target so a rebuilt graph finds its binding again.
        /// </summary>
        public override void OnPlayableDestroy(Playable playable)
        {
            playables.Clear();
            target = null;
            hasDirectionControl = false;
            totalDirectionWeight = 0f;
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            // Without a CharacterManager only Direct targets run.
            if (targetType != TransformTargetType.Direct && !CharacterManager.HasInstance) return;

            var inputCount = playable.GetInputCount();

            // Get the transform of the binding.
            if (target == null)
            {
                switch (targetType)
                {
                    case TransformTargetType.Direct:
                        target = playerData as Transform;
                        break;
                    case TransformTargetType.Hero:
                        if (Application.isPlaying)
                        {
                            var currentHero = CharacterManager.Instance?.CurrentHero;
                            if (currentHero != null && currentHero.Value.Actor != null)
                            {
                                target = currentHero.Value.Actor.transform;
                            }
                        }

                        break;
                }

                // Stays unresolved while no hero exists, so each frame retries.
                if (target == null) return;

                for (int i = 0; i < inputCount; i++)
                {
                    var inputPlayable = (ScriptPlayable<ActorTweenTransformBehavior>)playable.GetInput(i);
                    playables.Add(inputPlayable);
                }
            
                foreach (var inputPlayable in playables)
                {
                    inputPlayable.GetBehaviour().Initialize(target);
                }
            }

            // Process the mixer.
            var availableCount = 0;
            ActorTweenTransformBehavior latestBehaviour = null;
            
            // Reset direction control
            hasDirectionControl = false;
            totalDirectionWeight = 0f;

            // Find the input that affects the result to any extent and get its time.
            for (var i = 0; i < inputCount; i++)
            {
                var inputPlayable = (ScriptPlayable<ActorTweenTransformBehavior>)playable.GetInput(i);
                var behaviour = inputPlayable.GetBehaviour();

                var weight = playable.GetInputWeight(i);
                // With a zero duration this gives infinity or NaN.
                var progress = (float)(inputPlayable.GetTime() / inputPlayable.GetDuration());

                if (weight == 0f)
                {
                    // This is used for blending of the same value.
                    // In the state of weight 0, the calculation is not performed normally, so it is skipped with continue and there is a possibility of being overwritten with the next.
                    // If the next weight is 0, it will be 0 at the end, so the blend will fail.
                    // So, if it is paused after having progressed, we keep it once.
                    if (inputPlayable.GetPlayState() == PlayState.Paused && progress > 0f)
                    {
                        latestBehaviour = behaviour;
                    }

                    continue;
                }

                Blend(target, behaviour, weight, progress);
                availableCount++;
            }

            // Using the saved value, blend (possibly over-writing) the same value at weight 0.
            if (availableCount == 0 && latestBehaviour != null)
            {
                Blend(target, latestBehaviour, 1f, 1f);
            }

            // Apply runs every frame even when no clip contributed, letting the mixers decide
            // whether to write.
            Apply(this.target);
        }

        public virtual void Blend(Transform binding, ActorTweenTransformBehavior behaviour, float weight, float progress)
        {
            positionMixer.TryBlend(behaviour.Position, binding, progress, weight);
            rotationMixer.TryBlend(behaviour.Rotation, binding, progress, weight);
            scaleMixer.TryBlend(behaviour.Scale, binding, progress, weight);

            // Handle direction control
            if (behaviour.ShouldControlDirection && weight > 0f)
            {
                // Highest single weight wins; weights are compared, not summed.
                if (!hasDirectionControl || weight > totalDirectionWeight)
                {
                    hasDirectionControl = true;
                    targetFaceDirection = behaviour.FaceDirection;
                    totalDirectionWeight = weight;
                }
            }
        }

        public virtual void Apply(Transform binding)
        {
            positionMixer.TryApplyAndClear(binding, (x, b) => b.localPosition = x);
            rotationMixer.TryApplyAndClear(binding, (x, e) => e.localEulerAngles = x);
            scaleMixer.TryApplyAndClear(binding, (x, g) => g.localScale = x);

            // Facing goes through CharacterOrientation2D when present.
            var orientation = binding.gameObject.MMGetComponentNoAlloc<MoreMountains.TopDownEngine.CharacterOrientation2D>();
            if (hasDirectionControl)
            {
                if (orientation)
                {
                    orientation.Face(targetFaceDirection == FaceDirection.Right 
                        ? MoreMountains.TopDownEngine.Character.FacingDirections.East 
                        : MoreMountains.TopDownEngine.Character.FacingDirections.West);
                }
                else
                {
                    // Fallback to direct scale manipulation if CharacterOrientation2D not found
                    binding.localScale = new Vector3(Mathf.Abs(binding.localScale.x) * (int)targetFaceDirection, binding.localScale.y, binding.localScale.z);
                }
            }
        }
    }
}
