/*
 * Loot actor kinds with pinned values: LootActor 0 and ExpActor 1.
 */
namespace TALNENIX.Common
{
    public enum LootActorType
    {
        LootActor = 0,
        ExpActor = 1,
    }
}
