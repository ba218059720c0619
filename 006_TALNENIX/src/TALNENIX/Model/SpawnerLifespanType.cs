/*
 * Spawner lifespan: Forever at 0, the default, or Once at 1.
 */
namespace TALNENIX.Model
{
    public enum SpawnerLifespanType
    {
        Forever, Once,
    }
}
