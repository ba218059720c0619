/*
 * Map node states; Locked is the zero value, so a default-initialized state is Locked.
 */
namespace TALNENIX.UI
{
    public enum NodeStates
    {
        Locked,
        Visited,
        Attainable
    }
}
