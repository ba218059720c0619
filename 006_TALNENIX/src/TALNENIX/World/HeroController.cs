/*
 * Hero movement controller that adds nothing to TopDownController2D's behaviour.
 */
using MoreMountains.TopDownEngine;

namespace TALNENIX.World
{
    public class HeroController: TopDownController2D
    {
    }
}
