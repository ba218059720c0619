/*
 * Heroes from Yuri at 0 to Mio at 7; TutorialHero sits at -1.
 */
namespace TALNENIX.Common
{
    public enum HeroType
    {
        TutorialHero = -1,

        Yuri = 0,
        Akane,
        Koro,
        Shiro,
        Chloe,
        Leo,
        Emer,
        Mio
    }
}
