/*
 * Event source kinds: none, normal enemy, boss, mini-boss or dungeon.
 */
namespace TALNENIX.Manager
{
    public enum EventOriginType
    {
        None,
        NormalEnemy,
        Boss,
        MiniBoss,
        Dungeon,
    }
}
