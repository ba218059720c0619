/*
 * Drives a bound BossActor from timeline clips: the track labels each clip and creates the mixer,
 * and each frame the mixer walks the clip inputs. For every input with weight above zero, it asks
 * the actor to move using the clip's type, speed, threshold and facing settings. In play mode a
 * refused check interrupts the actor's pattern, and a false result from Positioning seeks the
 * whole timeline to the clip's end. In edit mode the mixer only hands a description to D.Log, so
 * scrubbing never moves the actor.
 */
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;
using TALNENIX.Common;
using TALNENIX.World;
using Dradaria;

namespace TALNENIX
{
    using static PositioningType;
    
    public class BossPositioningMixerBehavior : PlayableBehaviour
    {
        /// <summary>
        /// Reassigned on every ProcessFrame from the track binding, so it is null when the track is
        /// unbound or bound to anything other than a BossActor.
        /// </summary>
        private BossActor targetBinding = null;

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            targetBinding = playerData as BossActor;
            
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

            for (int i = 0; i < inputCount; ++i)
            {
                float weight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<BossPositioningBehavior>)playable.GetInput(i);
                var playerData = inputPlayable.GetBehaviour();

                if (weight > 0)
                {
                    // A failed check interrupts the pattern and returns at once, so inputs after
                    // this one are not processed this frame.
                    if (targetBinding.CheckValidToPositioning(playerData.type) == false)
                    {
                        targetBinding.InterruptPattern();
                        return;
                    }

                    bool result = false;
                    // Only CUSTOM_POSITION passes customScreenPosition; every other type uses the
                    // overload without it.
                    if (playerData.type == PositioningType.CUSTOM_POSITION)
                    {
                        result = targetBinding.Positioning(playerData.speedFactor, playerData.type, playerData.customScreenPosition, playerData.threshhold, playerData.faceToHero);
                    }
                    else
                    {
                        result = targetBinding.Positioning(playerData.speedFactor, playerData.type, playerData.threshhold, playerData.faceToHero);
                    }
                    
                    // A false result seeks root playable 0 to clipEnd, so the timeline skips the
                    // rest of this clip instead of waiting out its length.
                    if (result == false)
                    {
                        playable.GetGraph().GetRootPlayable(0).SetTime(playerData.clipEnd);
                    }
                }
            }
        }

        private void ProcessEditModeFrame(Playable playable)
        {
            int inputCount = playable.GetInputCount();

            for (int i = 0; i < inputCount; ++i)
            {
                float weight = playable.GetInputWeight(i);
                var inputPlayable = (ScriptPlayable<BossPositioningBehavior>)playable.GetInput(i);
                var playerData = inputPlayable.GetBehaviour();

                if (weight > 0)
                {
                    if (playerData.type == PositioningType.CUSTOM_POSITION)
                    {
                        D.Log($"{playerData.type.ToString()}({playerData.customScreenPosition.ToString()}) 로 위치 잡는 중");
                    }
                    else
                    {
                        D.Log($"{playerData.type.ToString()}로 위치 잡는 중");
                    }
                }
            }
        }
    }

    [TrackClipType(typeof(BossPositioningClip))]
    [TrackBindingType(typeof(BossActor))]
    [DisplayName("TALNENIX/Actor/Positioning Boss")]
    public class BossPositioningTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            var trackClips = GetClips();

            foreach (var clip in trackClips)
            {
                var bossPositioningClip = (BossPositioningClip)clip.asset;

                // Copies the timeline clip's start and end times onto the asset each time the
                // mixer is built, so moving or trimming a clip updates them on the next graph
                // rebuild.
                bossPositioningClip.clipStart = clip.start;
                bossPositioningClip.clipEnd = clip.end;

                // Labels read like CUSTOM_POSITION(1.5) - (x, y) for a custom clip with
                // speedFactor 1.5, and type(speedFactor) for every other type.
                if (bossPositioningClip.type ==  PositioningType.CUSTOM_POSITION)
                {
                    clip.displayName = string.Format("{0}({1}) - {2}", bossPositioningClip.type.ToString(),
                        bossPositioningClip.speedFactor, bossPositioningClip.customScreenPosition.ToString());
                }
                else
                {
                    clip.displayName = string.Format("{0}({1})", bossPositioningClip.type.ToString(),
                        bossPositioningClip.speedFactor);
                }
            }

            return ScriptPlayable<BossPositioningMixerBehavior>.Create(graph, inputCount);
        }
    }
}
