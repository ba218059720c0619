/*
 * Declares the managed side of the static Midalio.Toolbox.BlobStringExtensions helpers as two
 * static method-handle fields. By their names, one returns a Hash128 and the other returns a
 * FixedString512Bytes, and both take a BlobString by reference.
 */
using System;
using Unity.Jobs.LowLevel.Unsafe;
using UnityEngine.Scripting;
using Unity.Jobs;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Entities.LowLevel.Unsafe;
using Unity.Entities;
using Unity.Mathematics;
using Math = System.Math;
using Unity.Collections;
using Unity.Entities.Exposed;
using UFixedString32 = Unity.Collections.FixedString32Bytes;
using UFixedString64 = Unity.Collections.FixedString64Bytes;
using UFixedString128 = Unity.Collections.FixedString128Bytes;

using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.Runtime;

#pragma warning disable CS0109

namespace Midalio.Toolbox
{
    public static class BlobStringExtensions
    {
        private static readonly System.IntPtr NativeMethodInfoPtr_CalculateHash128_Public_Static_Hash128_byref_BlobString_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_ToFixedString_Public_Static_FixedString512Bytes_byref_BlobString_0;
    }
}

#pragma warning restore CS0109
