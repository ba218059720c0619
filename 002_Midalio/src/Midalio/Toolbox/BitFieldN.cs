/*
 * Mirrors the native Midalio.Toolbox.BitFieldN value type as a managed struct with the same two
 * fields at fixed byte offsets, so a value can be read or written directly in native memory. The
 * static constructor finds the native class and runs its initializer. It then looks up both field
 * handles by name and the handles of ten native methods by metadata token. The struct's own data
 * is only ptr and sizeInInts; the static handles hold no per-instance state.
 */
using System;
using System.Runtime.InteropServices;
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
    /// <summary>
    /// Explicit layout fixes each field's byte offset instead of leaving it to the runtime. This
    /// keeps the managed struct and the native one in agreement about where ptr and sizeInInts sit.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public struct BitFieldN
    {
        private static readonly System.IntPtr NativeFieldInfoPtr_ptr;
        
        private static readonly System.IntPtr NativeFieldInfoPtr_sizeInInts;
        
        /// <summary>
        /// Handle of the native constructor. Its name encodes a uint pointer, a uint, an int and a
        /// NativeArrayOptions argument.
        /// </summary>
        private static readonly System.IntPtr NativeMethodInfoPtr__ctor_Public_Void_ptr_UInt32_Int32_NativeArrayOptions_0;
        
        /// <summary>
        /// Handle of a static helper that takes an int and returns an int.
        /// </summary>
        private static readonly System.IntPtr NativeMethodInfoPtr_CalculateUIntsCountForGivenBitCount_Public_Static_Int32_Int32_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_IsSet_Public_Boolean_Int32_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_Set_Public_Void_Int32_Boolean_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_Clear_Public_Void_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_TestAny_Public_Boolean_0;
        
        /// <summary>
        /// Handle of a private helper that takes an int and returns an int.
        /// </summary>
        private static readonly System.IntPtr NativeMethodInfoPtr_GetIntIndexForBitPos_Private_Int32_Int32_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_get_IsCreated_Public_get_Boolean_0;
        
        private static readonly System.IntPtr NativeMethodInfoPtr_get_Length_Public_get_Int32_0;
        
        /// <summary>
        /// Handle of a private void helper that takes two ints.
        /// </summary>
        private static readonly System.IntPtr NativeMethodInfoPtr_CheckArgs_Private_Void_Int32_Int32_0;
        
        /// <summary>
        /// Offset 0 holds the pointer to the uint words. Because sizeInInts sits at offset 8, this
        /// layout assumes pointers take 8 bytes, as on 64-bit platforms.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public unsafe uint* ptr;
        
        /// <summary>
        /// Offset 8, right after the 8-byte pointer, holds an int count of uint words.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(8)]
        public int sizeInInts;
        
        static BitFieldN()
        {
            // The class pointer must be stored before class init and before the field and method
            // lookups, since all of them read it.
            Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Toolbox.dll", "Midalio.Toolbox", "BitFieldN");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr);
            // Field handles are found by name, while the method handles below are found by
            // metadata token.
            BitFieldN.NativeFieldInfoPtr_ptr = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, "ptr");
            BitFieldN.NativeFieldInfoPtr_sizeInInts = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, "sizeInInts");
            BitFieldN.NativeMethodInfoPtr__ctor_Public_Void_ptr_UInt32_Int32_NativeArrayOptions_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663302);
            BitFieldN.NativeMethodInfoPtr_CalculateUIntsCountForGivenBitCount_Public_Static_Int32_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663303);
            BitFieldN.NativeMethodInfoPtr_IsSet_Public_Boolean_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663304);
            BitFieldN.NativeMethodInfoPtr_Set_Public_Void_Int32_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663305);
            BitFieldN.NativeMethodInfoPtr_Clear_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663306);
            BitFieldN.NativeMethodInfoPtr_TestAny_Public_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663307);
            BitFieldN.NativeMethodInfoPtr_GetIntIndexForBitPos_Private_Int32_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663308);
            BitFieldN.NativeMethodInfoPtr_get_IsCreated_Public_get_Boolean_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663309);
            BitFieldN.NativeMethodInfoPtr_get_Length_Public_get_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663310);
            BitFieldN.NativeMethodInfoPtr_CheckArgs_Private_Void_Int32_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BitFieldN>.NativeClassPtr, 100663311);
        }
    }
}

#pragma warning restore CS0109
