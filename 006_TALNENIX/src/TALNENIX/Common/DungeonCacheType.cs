/*
 * Dungeon cache kinds: None at 0, then DungeonNode, Infinity and Adventure.
 */
namespace TALNENIX.Common
{
    public enum DungeonCacheType
    {
        None,
        DungeonNode,
        Infinity,
        Adventure,
    }
}
