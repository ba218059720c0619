/*
 * Skill action kinds; Gamble is pinned at 999, apart from 0 to 2.
 */
namespace TALNENIX.Model
{
    public enum SkillActionType
    {
        None,
        Normal,
        Casting,
        Gamble = 999,
    }
}
