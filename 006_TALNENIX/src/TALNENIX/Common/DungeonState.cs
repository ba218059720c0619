/*
 * Dungeon flow states valued 0 to 11: idle, start, wave and sequence delays and starts, spawning,
 * stop, revive wait, fail and clear.
 */
namespace TALNENIX.Common
{
    public enum DungeonState
    {
        DungeonIdle,
        DungeonStart,
        DungeonWaveDelayBeforeStart,
        DungeonWaveStart,
        DungeonSequenceDelayBeforeStart,
        DungeonSequenceStart,
        DungeonSpawn,
        DungeonSpawnDelayBetweenSpawn,
        DungeonStop,
        DungeonWaitRevive,
        DungeonFail,
        DungeonClear,
    }
}
