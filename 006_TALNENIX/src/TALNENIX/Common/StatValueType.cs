/*
 * Whether a stat value is an Integer (0) or a Float (1).
 */
namespace TALNENIX.Common
{
    public enum StatValueType
    {
        Integer,
        Float
    }
}
