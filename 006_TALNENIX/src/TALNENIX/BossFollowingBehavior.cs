/*
 * Per-clip settings for the boss-following track, copied from BossFollowingClip; clipStart and
 * clipEnd are timeline times in seconds.
 */
using UnityEngine;
using UnityEngine.Playables;

using TALNENIX.Common;

namespace TALNENIX
{
    public class BossFollowingBehavior : PlayableBehaviour
    {
        public AnimationFollowingType type;
        public float speedFactor;
        public bool shouldSkip;
        public float threshhold;
        public Vector2 offset;
        public bool faceToHero;

        public double clipStart, clipEnd;
    }
}
