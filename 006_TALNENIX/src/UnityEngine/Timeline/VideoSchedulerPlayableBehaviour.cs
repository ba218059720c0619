/*
 * Each frame, this walks the track's clips in order and pairs the clip at position i with input i
 * of the playable. Depending on where the director's time falls against that clip, it either stops
 * the input's video or prepares it. The time is compared with the clip's start minus its preload
 * lead, and with the clip's end. The director and clip list are handed in through the internal
 * setters, and if no clip list has been set the frame is skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    /// <summary>
    /// Scheduler playable for the VideoScriptPlayableTrack. 
    /// </summary>
    public sealed class VideoSchedulerPlayableBehaviour : PlayableBehaviour
    {
        private IEnumerable<TimelineClip> m_Clips;
        private PlayableDirector m_Director;

        internal PlayableDirector director
        {
            set { m_Director = value; }
        }

        internal IEnumerable<TimelineClip> clips
        {
            set { m_Clips = value; }
        }

        /// <inheritdoc/>
        public override void PrepareFrame(Playable playable, FrameData info)
        {
            if (m_Clips == null)
                return;

            int temp = 0;
            foreach (TimelineClip clip in m_Clips)
            {
                var i = temp;
                var scriptPlayable = (ScriptPlayable<VideoPlayableBehaviour>)playable.GetInput(i);
                VideoPlayableBehaviour behaviour = scriptPlayable.GetBehaviour();

                if (behaviour != null)
                {
                    // A negative preload is clamped to zero. For example, with start 10, duration
                    // 5 and preload 2, a time of 8 or less, or 15 or more, stops the video, while
                    // any time strictly between 8 and 15 prepares it.
                    double preloadTime = Math.Max(0.0, behaviour.preloadTime);
                    // we currently don't support playing the video beyond its end, that's why the last condition is there.
                    if (m_Director.time >= clip.start + clip.duration || m_Director.time <= clip.start - preloadTime)
                    {
                        behaviour.StopVideo();
                    }
                    else if (m_Director.time > clip.start - preloadTime)
                    {
                        behaviour.PrepareVideo();
                    }
                }

                // The input index advances in step with the clip enumeration, so the inputs must
                // be connected in the same order the clips are yielded.
                temp = temp + 1;
            }
        }
    }
}
