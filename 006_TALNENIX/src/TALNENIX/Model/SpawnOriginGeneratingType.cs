/*
 * Spawn origin shapes Circle, Line and Square, valued 0 to 2.
 */
namespace TALNENIX.Model
{
    public enum SpawnOriginGeneratingType
    {
        Circle, Line, Square,
    }
}
