/*
 * A Timeline clip asset for boss positioning. When the graph is built, it creates a
 * BossPositioningBehavior from the hidden template and copies into it the positioning type, speed,
 * custom screen position, threshold, facing flag and stored clip times.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using Dradaria;

using DG.Tweening;

using MoreMountains.Feedbacks;

using TALNENIX.Common;

namespace TALNENIX
{         
    public class BossPositioningClip : PlayableAsset, ITimelineClipAsset
    {
        [HideInInspector] public BossPositioningBehavior template = new BossPositioningBehavior();

        public PositioningType type = PositioningType.CENTER;

        public float speedFactor = 1f;

        public Vector2 customScreenPosition = new(0, 0);

        public float threshhold = 10f;

        public bool faceToHero = false;

        /// <summary>
        /// Hidden and defaulting to 0; nothing in this type sets them, so they carry whatever
        /// values were stored on the asset before the graph was built.
        /// </summary>
        [HideInInspector] public double clipStart = 0, clipEnd = 0;

        public ClipCaps clipCaps => ClipCaps.None;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<BossPositioningBehavior>.Create(graph, template);
            var behavior = playable.GetBehaviour();
            behavior.type = type;
            behavior.speedFactor = speedFactor;
            behavior.customScreenPosition = customScreenPosition;
            behavior.threshhold = threshhold;
            behavior.faceToHero = faceToHero;

            behavior.clipStart = clipStart;
            behavior.clipEnd = clipEnd;

            return playable;
        }
    }
}
