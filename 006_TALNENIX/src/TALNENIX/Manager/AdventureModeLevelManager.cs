/*
 * Dungeon level manager reused unchanged for adventure mode, adding no behavior.
 */
using TALNENIX.UI;

namespace TALNENIX.Manager
{
    public class AdventureModeLevelManager : DungeonLevelManager
    {
    }
}
