/*
 * Background music kinds Normal, Boss and GoldFish, valued 0 to 2.
 */
namespace TALNENIX.Common
{
    public enum BGMType
    {
        Normal,
        Boss,
        GoldFish,
    }
}
