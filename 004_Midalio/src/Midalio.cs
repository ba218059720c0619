/*
 * Declares two structs with explicit byte offsets: one holds a blob array of uint2 pairs with a
 * uint seed, the other a uint props value and an int2 key-frame range.
 */
using System.Runtime.InteropServices;

namespace Midalio
{
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct PerfectHashTableBlob
    {
        [FieldOffset(0)]
        public Unity.Entities.BlobArray<Unity.Mathematics.uint2> pht;

        /// <summary>
        /// The seed starts right after the blob array's eight bytes.
        /// </summary>
        [FieldOffset(8)]
        public uint seed;
    }
}

namespace Midalio
{
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct Track
    {
        [FieldOffset(0)]
        public uint props;

        [FieldOffset(4)]
        public Unity.Mathematics.int2 keyFrameRange;
    }
}
