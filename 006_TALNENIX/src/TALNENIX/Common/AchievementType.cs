/*
 * Achievement kinds Info, Simple and Progress, valued 0 to 2 in declared order.
 */
namespace TALNENIX.Common
{
    public enum AchievementType
    {
        Info, Simple, Progress
    }
}
