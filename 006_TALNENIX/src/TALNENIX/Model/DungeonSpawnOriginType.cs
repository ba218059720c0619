/*
 * Spawn layout shapes: circle, line, square, scatter and swarm, 0 to 4.
 */
namespace TALNENIX.Model
{
    public enum DungeonSpawnOriginType
    {
        Circle,
        Line,
        Square,
        Scatter,
        Swarm,
    }
}
