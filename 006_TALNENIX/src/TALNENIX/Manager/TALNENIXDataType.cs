/*
 * Data category kinds: None at 0, then five categories from 1 to 5.
 */
namespace TALNENIX.Manager
{
    public enum TALNENIXDataType
    {
        None,
        TALNENIX,
        Shop,
        Alchemy,
        Dungeon,
        Hero,
    }
}
