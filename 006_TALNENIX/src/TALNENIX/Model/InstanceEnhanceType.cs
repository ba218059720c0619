/*
 * Instance enhance kinds: None pinned at 0, StatUpgrade 1, SpawnItem 2.
 */
namespace TALNENIX.Model
{
    public enum InstanceEnhanceType
    {
        None = 0,
        StatUpgrade,
        SpawnItem,
    }
}
