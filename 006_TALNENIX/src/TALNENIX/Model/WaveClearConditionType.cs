/*
 * Wave clear conditions: kill all, kill enemy, mini-boss or boss, wait, custom or cutscene.
 */
namespace TALNENIX.Model
{
    public enum WaveClearConditionType
    {
        KILL_THEM_ALL,
        KILL_ENEMY,
        KILL_MINI_BOSS,
        KILL_BOSS,
        WAIT,
        CUSTOM,
        CUTSCENE,
    }
}
