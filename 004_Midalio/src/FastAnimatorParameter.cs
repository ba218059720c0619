/*
 * Declares an explicitly laid-out struct whose only field, a uint hash, sits at byte offset zero.
 */
using System.Runtime.InteropServices;
using Unity.Collections;
using Unity.Entities;

namespace Midalio
{
[StructLayout(LayoutKind.Explicit)]
public struct FastAnimatorParameter
{
	[FieldOffset(0)] public uint hash;
}

}
