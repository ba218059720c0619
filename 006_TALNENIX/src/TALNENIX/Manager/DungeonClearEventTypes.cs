/*
 * Dungeon result events None, Clear, Fail and Enter, valued 0 to 3.
 */
namespace TALNENIX.Manager
{
    public enum DungeonClearEventTypes
    {
        None,
        Clear,
        Fail,
        Enter,
    }
}
