/*
 * Mirrors a native IL2CPP struct whose only field is an UnsafeBitArray at offset 0, and resolves
 * native handles for that field and for twelve methods. Its static constructor works in the same
 * order as the other wrappers here: it finds the class in Midalio.Runtime.dll, registers it and
 * runs the class initialiser. It then looks up the field by name and the methods by token.
 */
using System;
using System.Runtime.InteropServices;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Runtime;
using Unity.Burst.CompilerServices;
using Unity.Collections;
using Unity.Mathematics;
using static Unity.Mathematics.math;

#nullable enable
namespace Midalio
{
    /// <summary>
    /// Putting transformFlags at byte 0, as the native struct does, means the bit array's own
    /// fields are read where native code wrote them.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct AnimationTransformFlags
    {
        private static readonly IntPtr NativeFieldInfoPtr_transformFlags;
        private static readonly IntPtr NativeMethodInfoPtr_IsTranslationSet_Public_Boolean_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_IsRotationSet_Public_Boolean_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_IsScaleSet_Public_Boolean_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_IsAbsoluteTransform_Public_Boolean_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetTranslationFlag_Public_Void_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetRotationFlag_Public_Void_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetScaleFlag_Public_Void_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_SetAbsoluteTransformFlag_Public_Void_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_ResetAllFlags_Public_Void_0;
        /// <summary>
        /// Private and static methods are resolved the same way as the public instance ones, by
        /// token.
        /// </summary>
        private static readonly IntPtr NativeMethodInfoPtr_GetRigTransformFlagsInternal_Private_Static_UnsafeBitArray_ptr_Void_Int32_Int32_Int32_0;
        /// <summary>
        /// The CreateFromBufferRW and CreateFromBufferRO handles differ only in their name suffix;
        /// their tokens, 100664006 and 100664007, are what keep them apart.
        /// </summary>
        private static readonly IntPtr NativeMethodInfoPtr_CreateFromBufferRW_Public_Static_AnimationTransformFlags_byref_NativeList_1_UInt64_Int32_Int32_0;
        private static readonly IntPtr NativeMethodInfoPtr_CreateFromBufferRO_Public_Static_AnimationTransformFlags_byref_NativeList_1_UInt64_Int32_Int32_0;

        /// <summary>
        /// As the sole field at offset 0, it starts the struct.
        /// </summary>
        [FieldOffset(0)]
        public Unity.Collections.LowLevel.Unsafe.UnsafeBitArray transformFlags;

        /// <summary>
        /// Class lookup, registration and initialisation come first, because the field and method
        /// lookups all need the initialised class pointer.
        /// </summary>
        static AnimationTransformFlags()
        {
            IntPtr classPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "AnimationTransformFlags");
            Il2CppClassPointerStore<AnimationTransformFlags>.NativeClassPtr = classPtr;
            IL2CPP.il2cpp_runtime_class_init(classPtr);

            NativeFieldInfoPtr_transformFlags = IL2CPP.GetIl2CppField(classPtr, "transformFlags");

            // Tokens run consecutively from 100663996 to 100664007, starting right after the last
            // AnimationStream token.
            NativeMethodInfoPtr_IsTranslationSet_Public_Boolean_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663996);
            NativeMethodInfoPtr_IsRotationSet_Public_Boolean_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663997);
            NativeMethodInfoPtr_IsScaleSet_Public_Boolean_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663998);
            NativeMethodInfoPtr_IsAbsoluteTransform_Public_Boolean_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100663999);
            NativeMethodInfoPtr_SetTranslationFlag_Public_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664000);
            NativeMethodInfoPtr_SetRotationFlag_Public_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664001);
            NativeMethodInfoPtr_SetScaleFlag_Public_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664002);
            NativeMethodInfoPtr_SetAbsoluteTransformFlag_Public_Void_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664003);
            NativeMethodInfoPtr_ResetAllFlags_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664004);
            NativeMethodInfoPtr_GetRigTransformFlagsInternal_Private_Static_UnsafeBitArray_ptr_Void_Int32_Int32_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664005);
            NativeMethodInfoPtr_CreateFromBufferRW_Public_Static_AnimationTransformFlags_byref_NativeList_1_UInt64_Int32_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664006);
            NativeMethodInfoPtr_CreateFromBufferRO_Public_Static_AnimationTransformFlags_byref_NativeList_1_UInt64_Int32_Int32_0 = IL2CPP.GetIl2CppMethodByToken(classPtr, 100664007);
        }
    }
}
#pragma warning restore 0067
