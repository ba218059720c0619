using System;
using TALNENIX;
using TweenPlayables;
using UnityEngine;
using UnityEngine.Playables;

namespace TALNENIX
{
    [Serializable]
    public class ActorTweenTransformBehavior : PlayableBehaviour
    {
        private bool initialized;

        // Parameters
        [SerializeField] private Vector3TweenParameter position;
        [SerializeField] private Vector3TweenParameter rotation;
        [SerializeField] private Vector3TweenParameter scale;

        // Direction parameters
        [SerializeField] private bool shouldControlDirection;
        [SerializeField] private FaceDirection faceDirection = FaceDirection.Right;

        public ReadOnlyTweenParameter<Vector3> Position => position;
        public ReadOnlyTweenParameter<Vector3> Rotation => rotation;
        public ReadOnlyTweenParameter<Vector3> Scale => scale;
        public bool ShouldControlDirection => shouldControlDirection;
        public FaceDirection FaceDirection => faceDirection;

        public override void OnGraphStop(Playable playable)
        {
            // Lets initial values be captured again when the graph is rebuilt.
            initialized = false;
        }

        public override void OnBehaviourPause(Playable playable, FrameData info)
        {
            // Invoke "OnTweenFinished" when the clip finished.
            var duration = playable.GetDuration();
            var time = playable.GetTime() + info.deltaTime;
            // Counts as finished when this frame's time would pass the clip end while paused, or
            // the whole graph is done.
            if ((info.effectivePlayState == PlayState.Paused && time > duration) || playable.GetGraph().GetRootPlayable(0).IsDone())
            {
                OnTweenFinished();
            }
        }

        /// <summary>
        /// Captures initial values once per graph run; a null binding leaves it uninitialized so a
        /// later frame retries.
        /// </summary>
        internal void Initialize(Transform playerData)
        {
            if (playerData == null) return;
            if (initialized) return;

            OnTweenInitialize(playerData);
            initialized = true;
        }

        /// <summary>
        ///     Override this method if you want to do something at the tweening startup.<br/>
        ///     You must set the initial value in this method if you want to use '<see cref="TweenParameters.UseInitialValue"/>'.
        /// </summary>
        public virtual void OnTweenInitialize(Transform playerData)
        {
            position.SetInitialValue(playerData, playerData.localPosition);
            rotation.SetInitialValue(playerData, playerData.localEulerAngles);
            scale.SetInitialValue(playerData, playerData.localScale);
        }

        /// <summary>
        ///     Override this method if you want to do something at the end of the tween.<br/>
        ///     You can also control the subsequent timeline playback through '<see cref="Playable"/>'.<br/>
        /// </summary>
        public virtual void OnTweenFinished()
        {
        }
    }
}
