/*
 * Mirrors a native bone transform whose position, rotation and scale lie back to back in 40 bytes.
 * It resolves handles for its three fields and eight native methods. Only Identity has a managed
 * wrapper: it calls the native static method through the IL2CPP runtime and turns a native
 * exception into a managed one. It then copies the boxed result out as a struct.
 */
using System;
using System.Runtime.InteropServices;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Runtime;
using Unity.Mathematics;
using Unity.Transforms;
using static Unity.Mathematics.math;
using UnityEngine;

#nullable enable
namespace Midalio
{
    /// <summary>
    /// Offsets follow the Unity.Mathematics sizes: float3 pos takes bytes 0 to 11, quaternion rot
    /// takes 16 bytes from 12 to 27, and float3 scale takes bytes 28 to 39, with no padding between
    /// them.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BoneTransform
    {
        private static readonly IntPtr NativeFieldInfoPtr_pos;
        private static readonly IntPtr NativeFieldInfoPtr_rot;
        private static readonly IntPtr NativeFieldInfoPtr_scale;
        private static readonly IntPtr NativeMethodInfoPtr__ctor_Public_Void_LocalTransform_0;
        private static readonly IntPtr NativeMethodInfoPtr_Identity_Public_Static_BoneTransform_0;
        private static readonly IntPtr NativeMethodInfoPtr_ToFloat4x4_Public_float4x4_0;
        private static readonly IntPtr NativeMethodInfoPtr_Multiply_Public_Static_BoneTransform_byref_BoneTransform_byref_BoneTransform_0;
        private static readonly IntPtr NativeMethodInfoPtr_Inverse_Public_Static_BoneTransform_byref_BoneTransform_0;
        private static readonly IntPtr NativeMethodInfoPtr_Scale_Public_Static_BoneTransform_byref_BoneTransform_float3_0;
        private static readonly IntPtr NativeMethodInfoPtr_Lerp_Public_Static_BoneTransform_byref_BoneTransform_byref_BoneTransform_Single_0;
        private static readonly IntPtr NativeMethodInfoPtr_ToLocalTransformComponent_Public_LocalTransform_0;

        [FieldOffset(0)]
        public float3 pos;

        [FieldOffset(12)]
        public quaternion rot;

        /// <summary>
        /// 28 is 12 plus the 16 bytes of rot, so scale follows rot directly.
        /// </summary>
        [FieldOffset(28)]
        public float3 scale;

        /// <summary>
        /// Same order as the other wrappers: class lookup, registration and initialisation, then
        /// fields by name and methods by token.
        /// </summary>
        static BoneTransform()
        {
            IntPtr classPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "BoneTransform");
            Il2CppClassPointerStore<BoneTransform>.NativeClassPtr = classPtr;
            IL2CPP.il2cpp_runtime_class_init(classPtr);

            NativeFieldInfoPtr_pos = IL2CPP.GetIl2CppField(classPtr, "pos");
            NativeFieldInfoPtr_rot = IL2CPP.GetIl2CppField(classPtr, "rot");
            NativeFieldInfoPtr_scale = IL2CPP.GetIl2CppField(classPtr, "scale");

            // Tokens 100664015 to 100664022 cover the eight handles in order, starting with the
            // constructor that takes a LocalTransform.
            NativeMethodInfoPtr__ctor_Public_Void_LocalTransform_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664015);
            NativeMethodInfoPtr_Identity_Public_Static_BoneTransform_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664016);
            NativeMethodInfoPtr_ToFloat4x4_Public_float4x4_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664017);
            NativeMethodInfoPtr_Multiply_Public_Static_BoneTransform_byref_BoneTransform_byref_BoneTransform_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664018);
            NativeMethodInfoPtr_Inverse_Public_Static_BoneTransform_byref_BoneTransform_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664019);
            NativeMethodInfoPtr_Scale_Public_Static_BoneTransform_byref_BoneTransform_float3_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664020);
            NativeMethodInfoPtr_Lerp_Public_Static_BoneTransform_byref_BoneTransform_byref_BoneTransform_Single_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664021);
            NativeMethodInfoPtr_ToLocalTransformComponent_Public_LocalTransform_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664022);
        }

        [Il2CppInterop.Common.Attributes.CallerCount(0), Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2132410, XrefRangeEnd = 2132412, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
        public static unsafe BoneTransform Identity()
        {
            // The runtime sets this when the native call throws; otherwise it stays zero.
            IntPtr exc = default;
            // The method is static, so the instance pointer is IntPtr.Zero, and it takes no
            // arguments, so the argument array is null; the struct result comes back boxed as a
            // native object.
            var ___retval = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Identity_Public_Static_BoneTransform_0, IntPtr.Zero, (void**)null, ref exc);
            // Throws any native exception as a managed one before the result is touched, so the
            // unbox below never runs after a failed call.
            Il2CppException.RaiseExceptionIfNecessary(exc);
            // Unboxing gives a pointer to the struct's 40 bytes inside the boxed object;
            // dereferencing copies them into a managed BoneTransform, so the caller holds no
            // reference into native memory.
            return *(BoneTransform*)IL2CPP.il2cpp_object_unbox(___retval);
        }
    }
}
#pragma warning restore 0067
