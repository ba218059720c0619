/*
 * Following modes: none, one axis, both axes, a custom offset or center.
 */
using UnityEngine;

namespace TALNENIX.Common
{
    public enum AnimationFollowingType
    {
        NONE,
        HORIZONTAL,
        VERTICAL,
        BOTH,
        CUSTOM_OFFSET,
        CENTER,
    }
}
