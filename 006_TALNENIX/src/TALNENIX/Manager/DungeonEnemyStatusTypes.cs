/*
 * Dungeon enemy events: an enemy spawned (0) or killed (1).
 */
namespace TALNENIX.Manager
{
    public enum DungeonEnemyStatusTypes
    {
        EnemySpawned,
        EnemyKilled,
    }
}
