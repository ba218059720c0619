/*
 * Shop place kinds: None at 0, then Village and three dungeon modes.
 */
namespace TALNENIX.Common
{
    public enum GameShopPlaceType
    {
        None,
        Village,
        StoryDungeon,
        AdventureDungeon,
        InfiniteDungeon,
    }
}
