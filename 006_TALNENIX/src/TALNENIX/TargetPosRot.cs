/*
 * Two enums picking an animator or transform target, each either Direct or Hero.
 */
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace TALNENIX
{
    public enum AnimatorTargetType
    {
        Direct, Hero
    }
    public enum TransformTargetType
    {
        Direct, Hero
    }
}
