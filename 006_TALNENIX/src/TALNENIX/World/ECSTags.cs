using Unity.Entities;

namespace TALNENIX.World
{
    /// <summary>
    /// On a singleton while a dungeon (or tutorial) runs; the dungeon systems require it.
    /// </summary>
    public struct DungeonECSTag : IComponentData
    {
    }

    /// <summary>
    /// Marks the hero's entity.
    /// </summary>
    public struct HeroTag : IComponentData
    {
    }

    /// <summary>
    /// On a magnetic item while it is inside the culling range.
    /// </summary>
    public struct MagneticVisible : IComponentData
    {
    }
}
