/*
 * Map object kinds: None at 0 or Spawner at 1.
 */
namespace TALNENIX.Model
{
    public enum MapObjectType
    {
        None,
        Spawner,
    }
}
