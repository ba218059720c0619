/*
 * Exposes the native abstract class Midalio.Toolbox.CommonTools. Its static constructor finds the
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
    public abstract class CommonTools : Il2CppSystem.Object
    {
        /// <summary>
        /// Handle of the static FormatMemory method, whose name encodes a long argument and a
        /// string result.
        /// </summary>
        private static readonly System.IntPtr NativeMethodInfoPtr_FormatMemory_Public_Static_String_Int64_0;
        
        static CommonTools()
        {
            Il2CppClassPointerStore<Midalio.Toolbox.CommonTools>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Toolbox.dll", "Midalio.Toolbox", "CommonTools");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<Midalio.Toolbox.CommonTools>.NativeClassPtr);
            CommonTools.NativeMethodInfoPtr_FormatMemory_Public_Static_String_Int64_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<Midalio.Toolbox.CommonTools>.NativeClassPtr, 100663321);
        }

        public CommonTools(System.IntPtr pointer) : base(pointer){}
    }
}

#pragma warning restore CS0109
