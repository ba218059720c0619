/*
 * Defines a Timeline track that binds to a Transform and holds ActorTweenTransformClip clips. When
 * the graph is built, CreateTrackMixer creates an ActorTweenTransformMixerBehavior playable with
 * inputCount inputs and passes it the track's target type. It also resolves a target transform,
 * but only to relabel the clips.
 */
using TALNENIX.Manager;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace TALNENIX
{
    [TrackBindingType(typeof(Transform))]
    [TrackClipType(typeof(ActorTweenTransformClip))]
    public class ActorTweenTransformTrack : TrackAsset
    {
        [SerializeField] private TransformTargetType targetType;

        public TransformTargetType TargetType => targetType;

        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            var mixer = ScriptPlayable<ActorTweenTransformMixerBehavior>.Create(graph, inputCount);
            // The mixer finds its own target while processing frames, so the lookup below affects
            // only clip labels.
            mixer.GetBehaviour().SetTargetType(targetType);
            
            // Try to get display name from the actual target transform
            var director = go.GetComponent<PlayableDirector>();
            Transform targetTransform = null;
            
            switch (targetType)
            {
                case TransformTargetType.Direct:
                    // Direct reads the director's binding for this track.
                    targetTransform = director?.GetGenericBinding(this) as Transform;
                    break;
                case TransformTargetType.Hero:
                    // Hero resolves only in play mode, and only when CharacterManager reports a
                    // current hero with an actor; otherwise targetTransform stays null.
                    if (Application.isPlaying)
                    {
                        var currentHero = CharacterManager.Instance?.CurrentHero;
                        if (currentHero != null && currentHero.Value.Actor != null)
                        {
                            targetTransform = currentHero.Value.Actor.transform;
                        }
                    }
                    break;
            }
            
            // Update clip display names with target info
            UpdateClipDisplayNames(targetTransform);
            
            return mixer;
        }
        
        public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
            base.GatherProperties(director, driver);
        }
        
        private void UpdateClipDisplayNames(Transform targetTransform)
        {
            // For example, a Direct track bound to an object named Boss labels every clip "Boss -
            // Actor Tween Transform", and an unbound one gets a fixed label. Hero tracks always
            // get the Hero label, and any other type leaves names unchanged.
            switch (targetType)
            {
                case TransformTargetType.Direct:
                    foreach (var clip in GetClips())
                    {
                        if (targetTransform != null)
                        {
                            var gameObjectName = targetTransform.name;
                            clip.displayName = $"{gameObjectName} - Actor Tween Transform";
                        }
                        else
                        {
                            clip.displayName = "Transform 필요";
                        }
                    }
                    break;
                case TransformTargetType.Hero:
                    foreach (var clip in GetClips())
                    {
                        clip.displayName = "Hero - Actor Tween Transform";
                    }
                    break;
            }
        }
    }
}
