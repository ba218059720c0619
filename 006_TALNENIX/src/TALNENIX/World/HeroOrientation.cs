/*
 * Hero facing component that reuses CharacterOrientation2D unchanged, with no behaviour of its
 * own.
 */
using MoreMountains.TopDownEngine;

namespace TALNENIX.World
{
    public class HeroOrientation : CharacterOrientation2D
    {
    }
}
