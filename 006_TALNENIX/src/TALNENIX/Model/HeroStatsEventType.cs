/*
 * Hero stat events AddExp, LevelUp, ApplyUpgradeStats and Updated, valued 0 to 3.
 */
namespace TALNENIX.Model
{
    public enum HeroStatsEventType
    {
        AddExp,
        LevelUp,
        ApplyUpgradeStats,
        Updated
    }
}
