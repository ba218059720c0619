/*
 * Exposes the native abstract class Midalio.InterlockedExtensions to managed code. Its static
 * constructor finds the class in Midalio.Toolbox.dll, initializes it in the runtime and caches one
 * static method handle by metadata token. The only constructor wraps an existing native object by
 * pointer.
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

namespace Midalio
{
    public abstract class InterlockedExtensions : Il2CppSystem.Object
    {
        /// <summary>
        /// Handle of the native static InterlockedMax method. Its name encodes a bool result, a
        /// by-ref int argument and a plain int argument.
        /// </summary>
        private static readonly System.IntPtr NativeMethodInfoPtr_InterlockedMax_Public_Static_Boolean_byref_Int32_Int32_0;
        
        static InterlockedExtensions()
        {
            Il2CppClassPointerStore<Midalio.InterlockedExtensions>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Toolbox.dll", "Midalio", "InterlockedExtensions");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<Midalio.InterlockedExtensions>.NativeClassPtr);
            InterlockedExtensions.NativeMethodInfoPtr_InterlockedMax_Public_Static_Boolean_byref_Int32_Int32_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.InterlockedExtensions>.NativeClassPtr, 100663301);
        }

        public InterlockedExtensions(System.IntPtr pointer) : base(pointer){}
    }
}

#pragma warning restore CS0109
