/*
 * Tweens a bound Transform's position, rotation and scale from timeline clips. Each clip hands its
 * parameter objects to a behaviour. On its first frame with a Transform binding, the mixer caches
 * the target and initializes every input. After that, each frame it feeds weighted values from
 * active clips into three Vector3ValueMixer buffers and applies them in Apply. Position and
 * rotation yield the change since the last evaluation, which is added to local values, while scale
 * yields an absolute value that replaces localScale. In edit mode the transform is restored to its
 * cached values when the graph stops.
 */
using System.Collections.Generic;
using TweenPlayables;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

namespace TALNENIX
{
    [System.Serializable]
    public class VectorTweenParameter
    {
        /// <summary>
        /// Last progress t seen per key (the mixer passes the bound Transform), so several targets
        /// sharing this parameter object each keep their own progress.
        /// </summary>
        private Dictionary<object, float> prevValueDictionary = new Dictionary<object, float>();

        public bool active = false;
        public Vector3 startValue = Vector3.zero;
        public Vector3 endValue = Vector3.zero;
        public EaseParameter ease;

        /// <summary>
        /// Returns the movement between the previous and current progress, not a position. Take
        /// start (0,0,0), end (10,0,0), an ease that returns t unchanged and a stored t of 0.25. A
        /// call with t 0.5 gives 5 minus 2.5, so (2.5,0,0). A key seen for the first time counts
        /// from 0.
        /// </summary>
        public virtual Vector3 Evaluate(object key, float t)
        {
            Vector3 curr = Vector3.LerpUnclamped(startValue, endValue, ease.Evaluate(t));
            float prevT = GetPrevValue(key);
            Vector3 prev = Vector3.LerpUnclamped(startValue, endValue, ease.Evaluate(prevT));
            var delta = curr - prev;

            // Storing t here means a repeat call with the same t returns zero, so no movement is
            // applied twice.
            prevValueDictionary[key] = t;

            return delta;
        }

        public float GetPrevValue(object key)
        {
            if (prevValueDictionary.TryGetValue(key, out var prevValue))
            {
                return prevValue;
            }
            return 0f;
        }

        public void Initialize()
        {
            prevValueDictionary.Clear();
        }
    }

    [System.Serializable]
    public class ScaleTweenParameter : VectorTweenParameter
    {
        /// <summary>
        /// Returns the absolute eased value and ignores the key, since Apply assigns scale rather
        /// than adding to it.
        /// </summary>
        public override Vector3 Evaluate(object key, float t)
        {
            return Vector3.LerpUnclamped(startValue, endValue, ease.Evaluate(t));
        }
    }

    public class BossTweenTransformBehavior : PlayableBehaviour
    {
        public VectorTweenParameter position = null;
        public VectorTweenParameter rotation = null;
        public ScaleTweenParameter scale = null;

        public bool shouldInCameraView = false;

        /// <summary>
        /// Makes Initialize run OnTweenInitialize once per graph run; OnGraphStop clears it so the
        /// next run starts from fresh progress.
        /// </summary>
        private bool initialized = false;

        internal void Initialize(Transform playerData)
        {
            if (playerData == null)
            {
                return;
            }
            
            if (initialized)
            {
                return;
            }
            
            OnTweenInitialize(playerData);
            
            initialized = true;
        }
        
        public virtual void OnTweenInitialize(Transform playerData)
        {
            // Clearing stored progress matters because position and rotation return deltas:
            // leftover progress from an earlier run would make the first delta skip part of the
            // tween.
            position.Initialize();
            rotation.Initialize();
            scale.Initialize();
        }

        /// <summary>
        /// Overridable hook for derived behaviours; OnBehaviourPause calls it when the clip ends,
        /// and this class does nothing in it.
        /// </summary>
        public virtual void OnTweenFinished()
        {

        }

        public override void OnGraphStop(Playable playable)
        {
            initialized = false;
        }

        public override void OnBehaviourPause(Playable playable, FrameData info)
        {
            var duration = playable.GetDuration();
            var time = playable.GetTime() + info.deltaTime;

            // && binds before ||, so this fires when the clip was playing and this frame's time
            // passes its duration, or whenever the root playable is done. With duration 2, time
            // 1.98 and deltaTime 0.033, the sum 2.013 passes 2 and the hook runs; a pause before
            // the end does not.
            if (info.effectivePlayState == PlayState.Playing && time > duration || playable.GetGraph().GetRootPlayable(0).IsDone())
            {
                OnTweenFinished();
            }
        }
    }

    [System.Serializable]
    public class BossTweenTransformClip : PlayableAsset, ITimelineClipAsset
    {
        public VectorTweenParameter position;
        public VectorTweenParameter rotation;
        public ScaleTweenParameter scale;
        
        public BossTweenTransformBehavior template = new BossTweenTransformBehavior();

        public ClipCaps clipCaps => ClipCaps.Blending;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            // Starts from template's values, then points the behaviour at this clip's parameter
            // objects; these are class references, so clip and behaviour share the same stored
            // progress.
            var inst = ScriptPlayable<BossTweenTransformBehavior>.Create(graph, template, 0);
            var j = inst.GetBehaviour();
            j.position = position;
            j.rotation = rotation;
            j.scale = scale;
            return inst;
        }
    }

    public class BossTweenTransformMixerBehavior : PlayableBehaviour
    {
        private List<ScriptPlayable<BossTweenTransformBehavior>> playables =
            new List<ScriptPlayable<BossTweenTransformBehavior>>();

        private Transform target = null;
        private Camera mainCam = null;

        // the transform properties outside of the timeline playable's influence: The mixer will
        // restore these values when the graph stops in edit mode
        private Vector3 initialPosition;
        private Vector3 initialRotation;
        private Vector3 initialScale;

        // weighted position, rotation, and scale buffers that store the net transform changes from all clips
        private TweenPlayables.Vector3ValueMixer positionMixer = new TweenPlayables.Vector3ValueMixer();
        private TweenPlayables.Vector3ValueMixer rotationMixer = new TweenPlayables.Vector3ValueMixer();
        private TweenPlayables.Vector3ValueMixer scaleMixer = new TweenPlayables.Vector3ValueMixer();

        public override void OnGraphStop(Playable playable)
        {
            if (target && !Application.isPlaying)
            {
                target.position = initialPosition;
                target.eulerAngles = initialRotation;
                target.localScale = initialScale;
            }
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            var inputCount = playable.GetInputCount();

            // Setup runs only while target is null, which is on the first frame and again after
            // OnPlayableDestroy; an unbound or non-Transform binding returns before anything is
            // blended.
            if (target == null)
            {
                target = playerData as Transform;
                if (target == null)
                {
                    return;
                }

                // Only edit mode caches the starting transform, matching OnGraphStop, which
                // restores it only outside play mode.
                if (!Application.isPlaying)
                {
                    // cache the initial position of the target
                    initialPosition = target.position;
                    initialRotation = target.eulerAngles;
                    initialScale = target.localScale;
                }

                playables.Clear();

                for (var i = 0; i < inputCount; i++)
                {
                    var playableInput = (ScriptPlayable<BossTweenTransformBehavior>)playable.GetInput(i);
                    playables.Add(playableInput);
                }

                foreach (var i in playables)
                {
                    i.GetBehaviour().Initialize(target);
                }
            }

            if (mainCam == null)
            {
                mainCam = Camera.main;
            }
            
            var activeClipsCount = 0;
            BossTweenTransformBehavior lastClip = null;
            var shouldInCameraView = true;

            for (var i = 0; i < inputCount; i++)
            {
                var playableInput = (ScriptPlayable<BossTweenTransformBehavior>)playable.GetInput(i);
                var posteffect = playableInput.GetBehaviour();

                var inputWeight = playable.GetInputWeight(i);

                // normalized difference in duration; represents the progress of the timeline clip.
                var d = playableInput.GetTime() / playableInput.GetDuration();

                // if the input weight is 0, then the clip is not active,
                // but may have reached the end of its duration, so the mixer should blend to that value.
                if (inputWeight == 0f)
                {
                    // A zero-weight input that is still playing and has progress past 0 is
                    // remembered; when several qualify, the last one in input order is kept.
                    if (playableInput.GetPlayState() == PlayState.Playing && d > 0f)
                    {
                        lastClip = posteffect;
                    }

                    continue;
                }

                // The camera-view flag is ANDed over active clips only, so one active clip with
                // the flag off turns it off for the frame.
                shouldInCameraView &= posteffect.shouldInCameraView;
                
                // blend to this value
                Blend(target, posteffect, inputWeight, (float)d);

                activeClipsCount += 1;
            }

            // when no clips are playing, the mixer blends to the clip
            // that ended the most recently.
            if (activeClipsCount == 0 && lastClip != null)
            {
                // Blending at progress 1 applies whatever delta remains up to each parameter's end
                // value; once stored progress is 1, later frames add zero, so the target holds
                // still.
                Blend(target, lastClip, 1, 1);
            }

            // the mixer blends to a clip's start or end value when it is active;
            // and then applies those values at the end to the target in the transition.
            Apply(target, shouldInCameraView);
        }

        /// <summary>
        /// Only parameters marked active contribute, and each Evaluate call also advances that
        /// parameter's stored progress for the binding.
        /// </summary>
        public virtual void Blend(Transform binding, BossTweenTransformBehavior behaviour, float weight, float progress)
        {
            if (behaviour.position.active)
            {
                positionMixer.Blend(behaviour.position.Evaluate(binding, progress), weight);
            }
            if (behaviour.rotation.active)
            {
                rotationMixer.Blend(behaviour.rotation.Evaluate(binding, progress), weight);
            }
            if (behaviour.scale.active)
            {
                scaleMixer.Blend(behaviour.scale.Evaluate(binding, progress), weight);
            }
        }

        /// <summary>
        /// Position and rotation deltas are added onto the current local values, so other movement
        /// applied to the transform is kept, while scale is overwritten. All three buffers are then
        /// cleared so nothing carries into the next frame.
        /// </summary>
        private void Apply(Transform binding, bool shouldInCameraView)
        {
            if (positionMixer.HasValue)
            {
                binding.localPosition += positionMixer.Value;
            }
            
            if (rotationMixer.HasValue)
            {
                binding.localEulerAngles += rotationMixer.Value;
            }
            
            if (scaleMixer.HasValue)
            {
                binding.localScale = scaleMixer.Value;
            }
            
            positionMixer.Clear();
            rotationMixer.Clear();
            scaleMixer.Clear();
        }
        
        /// <summary>
        /// Dropping target makes the next ProcessFrame redo setup, including the edit-mode cache
        /// and per-input initialization.
        /// </summary>
        public override void OnPlayableDestroy(Playable playable)
        {
            playables.Clear();
            target = null;
        }
    }

    [TrackBindingType(typeof(Transform))]
    [TrackClipType(typeof(BossTweenTransformClip))]
    public class BossTweenTransformTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return ScriptPlayable<BossTweenTransformMixerBehavior>.Create(graph, inputCount);
        }
        
        public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
            base.GatherProperties(director, driver);
        }
    }
}
