/*
 * Facing as a sign, Left -1 and Right 1; the default 0 names neither.
 */
namespace TALNENIX
{
    public enum FaceDirection
    {
        Left = -1,
        Right = 1,
    }
}
