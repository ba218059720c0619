/*
 * Declares three value types with explicit byte offsets: a key frame of four floats, a track of a
 * property word and a two-int key-frame range, and a track set of six 32-bit fields.
 */
namespace Midalio.GPUStructures
{
	/// <summary>
	/// Four 4-byte floats at consecutive offsets give a 16-byte struct with no padding.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
	public struct KeyFrame
	{
		[System.Runtime.InteropServices.FieldOffset(0)] public float v;
		[System.Runtime.InteropServices.FieldOffset(4)] public float inTan;
		[System.Runtime.InteropServices.FieldOffset(8)] public float outTan;
		[System.Runtime.InteropServices.FieldOffset(12)] public float time;
	}
	
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
	public struct Track
	{
		[System.Runtime.InteropServices.FieldOffset(0)] public uint props;
		/// <summary>
		/// An int2 holds two 4-byte ints, so it fills bytes 4 to 11 and the struct is 12 bytes.
		/// </summary>
		[System.Runtime.InteropServices.FieldOffset(4)] public Unity.Mathematics.int2 keyFrameRange;
	}
	
	/// <summary>
	/// Six 4-byte fields make a 24-byte struct.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
	public struct TrackSet
	{
		[System.Runtime.InteropServices.FieldOffset(0)] public int keyFramesOffset;
		[System.Runtime.InteropServices.FieldOffset(4)] public int tracksOffset;
		[System.Runtime.InteropServices.FieldOffset(8)] public int trackGroupsOffset;
		[System.Runtime.InteropServices.FieldOffset(12)] public int trackGroupPHTOffset;
		[System.Runtime.InteropServices.FieldOffset(16)] public uint trackGroupPHTSeed;
		[System.Runtime.InteropServices.FieldOffset(20)] public uint trackGroupPHTSizeMask;
	}
}
