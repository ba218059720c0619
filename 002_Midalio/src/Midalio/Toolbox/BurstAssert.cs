/*
 * Exposes the native abstract class Midalio.Toolbox.BurstAssert. Its static constructor finds the
 * class in Midalio.Toolbox.dll, runs the runtime class initializer and caches one static method
 * handle by metadata token. The only constructor wraps an existing native object by pointer.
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
    public abstract class BurstAssert : Il2CppSystem.Object
    {
        /// <summary>
        /// Handle of the static IsTrue method. Its name encodes a bool argument and a
        /// FixedString128Bytes passed by reference.
        /// </summary>
        private static readonly System.IntPtr NativeMethodInfoPtr_IsTrue_Public_Static_Void_Boolean_byref_FixedString128Bytes_0;
        
        static BurstAssert()
        {
            Il2CppClassPointerStore<Midalio.Toolbox.BurstAssert>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Toolbox.dll", "Midalio.Toolbox", "BurstAssert");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<Midalio.Toolbox.BurstAssert>.NativeClassPtr);
            BurstAssert.NativeMethodInfoPtr_IsTrue_Public_Static_Void_Boolean_byref_FixedString128Bytes_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.BurstAssert>.NativeClassPtr, 100663314);
        }
        
        public BurstAssert(System.IntPtr pointer) : base(pointer){}
    }
}

#pragma warning restore CS0109
