using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Events
{
    /// <summary>
    /// Sent when a level's bounds are set up; the hero's movement clamps to them.
    /// </summary>
    public struct LevelBoundsEvent
    {
        public Bounds Bounds;

        public static void Trigger(Bounds bounds)
        {
            MMEventManager.TriggerEvent(new LevelBoundsEvent { Bounds = bounds });
        }
    }
}
