/*
 * Binds the static Midalio.Toolbox.CollectionUtils helpers, whose signatures convert between Unity
 * native collections and spans. Each method has a plain handle field and a nested generic holder
 * class. The holder gives every closed type argument T its own Pointer slot, so each instantiation
 * keeps its own method handle. AsSpan is the one method with a body: it packs its argument,
 * invokes the native static method through the runtime and copies the returned span out.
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
    public static class CollectionUtils
    {
        private static readonly System.IntPtr NativeMethodInfoPtr_AsArray_Public_Static_NativeArray_1_T_NativeSlice_1_T_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_AsUnsafeList_Public_Static_UnsafeList_1_T_NativeSlice_1_T_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_ValidateSpanCreationParameters_Private_Static_Void_NativeList_1_T_Int32_Int32_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_GetSpan_Public_Static_Span_1_T_NativeList_1_T_Int32_Int32_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_GetReadOnlySpan_Public_Static_ReadOnlySpan_1_T_NativeList_1_T_Int32_Int32_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_AsSpan_Public_Static_Span_1_T_UnsafeList_1_T_0;
        
        /// <summary>
        /// This class is generic in T, so it has a separate static Pointer per type argument. For
        /// example, AsArray&lt;int&gt; and AsArray&lt;float&gt; never share a slot.
        /// </summary>
        private static class MethodInfoStoreGeneric_AsArray_Public_Static_NativeArray_1_T_NativeSlice_1_T_0<T>
        {
            public static System.IntPtr Pointer;
        }
        
        private static class MethodInfoStoreGeneric_AsUnsafeList_Public_Static_UnsafeList_1_T_NativeSlice_1_T_0<T>
        {
            public static System.IntPtr Pointer;
        }
        
        private static class MethodInfoStoreGeneric_ValidateSpanCreationParameters_Private_Static_Void_NativeList_1_T_Int32_Int32_0<T>
        {
            public static System.IntPtr Pointer;
        }
        
        private static class MethodInfoStoreGeneric_GetSpan_Public_Static_Span_1_T_NativeList_1_T_Int32_Int32_0<T>
        {
            public static System.IntPtr Pointer;
        }
        
        private static class MethodInfoStoreGeneric_GetReadOnlySpan_Public_Static_ReadOnlySpan_1_T_NativeList_1_T_Int32_Int32_0<T>
        {
            public static System.IntPtr Pointer;
        }
        
        private static class MethodInfoStoreGeneric_AsSpan_Public_Static_Span_1_T_UnsafeList_1_T_0<T>
        {
            public static System.IntPtr Pointer;
        }
        
        /// <summary>
        /// AsSpan reads its handle from the per-T holder, so that handle has to be set for the T in
        /// use before the call.
        /// </summary>
        [global::Il2CppInterop.Common.Attributes.CallerCount(0)]
        [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2423294, XrefRangeEnd = 2423296, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
        public static unsafe Il2CppSystem.Span<T> AsSpan<T>(this Unity.Collections.LowLevel.Unsafe.UnsafeList<T> l)
        {
            // ex stays zero unless the runtime reports an exception during the invoke.
            IntPtr ex = IntPtr.Zero;
            // One argument slot lives on the stack. It is freed when the method returns, so the
            // pointer stored in it is valid only during the invoke.
            IntPtr* __args = stackalloc IntPtr[1];
            // The slot holds the address of the unboxed list data, because value-type arguments
            // are passed to il2cpp_runtime_invoke by address.
            __args[0] = IL2CPP.il2cpp_object_unbox(IL2CPP.Il2CppObjectBaseToPtrNotNull(l));
            // The instance is IntPtr.Zero because the method is static.
            var __retval = IL2CPP.il2cpp_runtime_invoke(MethodInfoStoreGeneric_AsSpan_Public_Static_Span_1_T_UnsafeList_1_T_0<T>.Pointer, IntPtr.Zero, (void**)__args, ref ex);
            Il2CppException.RaiseExceptionIfNecessary(ex);
            // The runtime returns the span boxed. Unboxing gives the address of its data, and
            // dereferencing copies the span value out as the result.
            return *(Il2CppSystem.Span<T>*)IL2CPP.il2cpp_object_unbox(__retval);
        }
    }
}

#pragma warning restore CS0109
