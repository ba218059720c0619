/*
 * Achievement platform kinds: None, Local, PS5, PS4 and Steam, valued 0 to 4.
 */
namespace TALNENIX.Common
{
    public enum AchievementPlatformType
    {
        None,
        Local,
        PS5,
        PS4,
        Steam
    }
}
