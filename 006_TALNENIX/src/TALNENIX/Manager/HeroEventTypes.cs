/*
 * Hero events Ready, Death, Swap and Reborn, valued 0 to 3.
 */
namespace TALNENIX.Manager
{
    public enum HeroEventTypes
    {
        HeroReady, HeroDeath, HeroSwap, Reborn
    }
}
