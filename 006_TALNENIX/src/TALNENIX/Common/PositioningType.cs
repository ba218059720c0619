/*
 * Placement choices: stay put, a side of the hero, a custom spot or center.
 */
namespace TALNENIX.Common
{
    public enum PositioningType
    {
        DONT_MOVE,
        UP_HERO,
        DOWN_HERO,
        LEFT_HERO,
        RIGHT_HERO,
        CUSTOM_POSITION,
        CENTER,
    }
}
