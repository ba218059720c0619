/*
 * Drives scene objects from a Timeline track. Each clip resolves its exposed references into a
 * real GameObject or MonoBehaviour on its own behaviour. The track mixer checks its inputs every
 * frame and, the first time an input has weight, applies that clip's condition once. In play mode
 * the condition changes an object's active state or a component's enabled state; in edit mode it
 * only logs what would happen, so previewing in the editor leaves the scene untouched. While
 * building the mixer, the track renames each clip from its condition and its resolved target, and
 * marks clips that have no target.
 */
using System;
using System.ComponentModel;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;

namespace TALNENIX
{
    /// <summary>
    /// PlayableBehavior
    /// </summary>
    [Serializable]
    public class GameObjectActivationBehavior : PlayableBehaviour
    {
        /// <summary>
        /// Activate, Deactivate and Toggle read only targetObject; EnableComponent and
        /// DisableComponent read only targetComponent, and the other target field is ignored.
        /// </summary>
        public enum Condition
        {
            Activate,
            Deactivate,
            Toggle,
            EnableComponent,
            DisableComponent
        }

        public Condition condition;
        public GameObject targetObject;
        /// <summary>
        /// Filled by GameObjectActivationClip.CreatePlayable from exposed references. This stays
        /// null when the reference does not resolve, so every mixer branch null-checks before using
        /// it.
        /// </summary>
        public MonoBehaviour targetComponent;

        /// <summary>
        /// The mixer sets this after applying or logging the clip's command. Nothing here clears
        /// it, so a given playable instance fires its command at most once, even if the playhead
        /// leaves the clip and comes back.
        /// </summary>
        [HideInInspector] public bool commandExecuted;
    }

    /// <summary>
    /// TimelineClip
    /// </summary>
    [Serializable]
    public class GameObjectActivationClip : PlayableAsset, ITimelineClipAsset
    {
        /// <summary>
        /// ScriptPlayable.Create clones this template into each new playable. CreatePlayable then
        /// overwrites condition and both targets on the clone, so values set on the template itself
        /// never reach the mixer.
        /// </summary>
        [HideInInspector]
        public GameObjectActivationBehavior template = new ();
        public GameObjectActivationBehavior.Condition condition;
        public ExposedReference<GameObject> targetObject;
        public ExposedReference<MonoBehaviour> targetComponent;

        /// <summary>
        /// ClipCaps.None disables blending, looping and extrapolation for these clips, so a clip
        /// only affects frames that lie inside its own range.
        /// </summary>
        public ClipCaps clipCaps
        {
            get { return ClipCaps.None; }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<GameObjectActivationBehavior>.Create(graph, template);
            var clone = playable.GetBehaviour();
            clone.condition = condition;
            // Resolve looks the reference up through the graph's resolver. If nothing is bound it
            // yields null, which the mixer then skips.
            clone.targetObject = targetObject.Resolve(graph.GetResolver());
            clone.targetComponent = targetComponent.Resolve(graph.GetResolver());
            return playable;
        }
    }

    /// <summary>
    /// The mixer's inputs are the track's clip playables. Play-mode and edit-mode frames share the
    /// same loop and the same one-shot flag, and differ only in whether they act or just log.
    /// </summary>
    public class GameObjectActivationMixerBehavior : PlayableBehaviour
    {
        bool firstFrameHappened;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            if (!firstFrameHappened)
            {
                firstFrameHappened = true;
            }

            // Application.isPlaying separates runtime playback, which changes the scene, from
            // editor preview, which only logs.
            if (Application.isPlaying)
            {
                ProcessPlayModeFrame(playable);
            }
            else
            {
                ProcessEditModeFrame(playable);
            }
        }

        private void ProcessPlayModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();

            // The cast holds because GameObjectActivationTrack accepts only
            // GameObjectActivationClip, so every input is a GameObjectActivationBehavior playable.
            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                ScriptPlayable<GameObjectActivationBehavior> inputPlayable =
                    (ScriptPlayable<GameObjectActivationBehavior>)playable.GetInput(i);
                GameObjectActivationBehavior input = inputPlayable.GetBehaviour();

                // Example: a clip spans 2s to 3s. On the first frame at 2.01s its weight is above
                // 0 and the flag is false, so the command runs; later frames in the clip see the
                // flag set and skip it.
                if (inputWeight > 0f && !input.commandExecuted)
                {
                    switch (input.condition)
                    {
                        case GameObjectActivationBehavior.Condition.Activate:
                            if (input.targetObject != null)
                                input.targetObject.SetActive(true);
                            break;

                        case GameObjectActivationBehavior.Condition.Deactivate:
                            if (input.targetObject != null)
                                input.targetObject.SetActive(false);
                            break;

                        // Toggle flips activeSelf, not activeInHierarchy. An object under an
                        // inactive parent still has its own flag flipped but stays hidden.
                        case GameObjectActivationBehavior.Condition.Toggle:
                            if (input.targetObject != null)
                                input.targetObject.SetActive(!input.targetObject.activeSelf);
                            break;

                        case GameObjectActivationBehavior.Condition.EnableComponent:
                            if (input.targetComponent != null)
                                input.targetComponent.enabled = true;
                            break;

                        case GameObjectActivationBehavior.Condition.DisableComponent:
                            if (input.targetComponent != null)
                                input.targetComponent.enabled = false;
                            break;
                    }

                    // The flag is set even when the target was null, so a clip with a missing
                    // target is not retried on every frame.
                    input.commandExecuted = true;
                }
            }
        }

        /// <summary>
        /// Mirrors ProcessPlayModeFrame but only writes a message through D.Log, giving the
        /// target's name (or the component type and its GameObject's name) followed by the
        /// condition.
        /// </summary>
        private void ProcessEditModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();

            for (int i = 0; i < inputCount; i++)
            {
                float inputWeight = playable.GetInputWeight(i);
                ScriptPlayable<GameObjectActivationBehavior> inputPlayable =
                    (ScriptPlayable<GameObjectActivationBehavior>)playable.GetInput(i);
                GameObjectActivationBehavior input = inputPlayable.GetBehaviour();

                if (inputWeight > 0f && !input.commandExecuted)
                {
                    string conditionText = input.condition.ToString();

                    if (input.condition == GameObjectActivationBehavior.Condition.Activate ||
                        input.condition == GameObjectActivationBehavior.Condition.Deactivate ||
                        input.condition == GameObjectActivationBehavior.Condition.Toggle)
                    {
                        if (input.targetObject != null)
                        {
                            D.Log("GameObject: " + input.targetObject.name + " - " + conditionText);
                        }
                        else
                        {
                            D.Log("GameObject: !타겟 없음! - " + conditionText);
                        }
                    }
                    else if (input.condition == GameObjectActivationBehavior.Condition.EnableComponent ||
                             input.condition == GameObjectActivationBehavior.Condition.DisableComponent)
                    {
                        if (input.targetComponent != null)
                        {
                            D.Log("Component: " + input.targetComponent.GetType().Name + " (" +
                                  input.targetComponent.gameObject.name + ") - " + conditionText);
                        }
                        else
                        {
                            D.Log("Component: !타겟 없음! - " + conditionText);
                        }
                    }

                    input.commandExecuted = true;
                }
            }
        }

        public override void OnPlayableDestroy(Playable playable)
        {
            if (!Application.isPlaying) firstFrameHappened = false;
        }
    }


    /// <summary>
    /// TrackClipType limits this track to GameObjectActivationClip. That is what makes the casts
    /// here and in the mixer valid.
    /// </summary>
    [TrackClipType(typeof(GameObjectActivationClip))]
    [DisplayName("TALNENIX/General/GameObject Activation")]
    public class GameObjectActivationTrack : TrackAsset
    {
        /// <summary>
        /// This runs whenever the graph is built, so clip names are refreshed as a side effect of
        /// creating the mixer.
        /// </summary>
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            foreach (var clip in GetClips())
            {
                // Example: a Toggle clip whose reference resolves to an object named "Door" is
                // labelled "Door - Toggle". An unresolved reference gives the "GameObject needed"
                // label with the condition instead.
                GameObjectActivationClip clipAsset = (GameObjectActivationClip)clip.asset;
                string conditionText = clipAsset.condition.ToString();

                if (clipAsset.condition == GameObjectActivationBehavior.Condition.Activate ||
                    clipAsset.condition == GameObjectActivationBehavior.Condition.Deactivate ||
                    clipAsset.condition == GameObjectActivationBehavior.Condition.Toggle)
                {
                    GameObject targetGameObject = clipAsset.targetObject.Resolve(graph.GetResolver());
                    if (targetGameObject != null)
                    {
                        clip.displayName = targetGameObject.name + " - " + conditionText;
                    }
                    else
                    {
                        clip.displayName = "!GameObject 필요! - " + conditionText;
                    }
                }
                else if (clipAsset.condition == GameObjectActivationBehavior.Condition.EnableComponent ||
                         clipAsset.condition == GameObjectActivationBehavior.Condition.DisableComponent)
                {
                    MonoBehaviour component = clipAsset.targetComponent.Resolve(graph.GetResolver());
                    if (component != null)
                    {
                        clip.displayName = component.GetType().Name + " (" + component.gameObject.name + ") - " +
                                           conditionText;
                    }
                    else
                    {
                        clip.displayName = "!Component 필요! - " + conditionText;
                    }
                }
            }

            // The mixer is created with one input per clip, and Timeline connects the clip
            // playables to it.
            return ScriptPlayable<GameObjectActivationMixerBehavior>.Create(graph, inputCount);
        }
    }
}
