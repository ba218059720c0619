/*
 * Per-clip settings for boss positioning, filled from BossPositioningClip; clipStart and clipEnd
 * are timeline times.
 */
using UnityEngine;
using UnityEngine.Playables;

using TALNENIX.Common;

namespace TALNENIX
{
    public class BossPositioningBehavior : PlayableBehaviour
    {
        public PositioningType type;
        public float speedFactor;
        public Vector2 customScreenPosition;
        public float threshhold;
        public bool faceToHero;

        public double clipStart, clipEnd;
    }
}
