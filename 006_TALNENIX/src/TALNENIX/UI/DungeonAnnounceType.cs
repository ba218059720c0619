/*
 * Dungeon announcement kinds None, CutScene, MostWave and Boss, valued 0 to 3.
 */
namespace TALNENIX.UI
{
    public enum DungeonAnnounceType
    {
        None,
        CutScene,
        MostWave,
        Boss
    }
}
