/*
 * Exposes the native ECS system group MidalioAnimationInjectionSystemGroup from
 * Midalio.Runtime.dll as a managed ComponentSystemGroup. The static constructor caches the class
 * pointer and the method info of the native parameterless constructor. The managed parameterless
 * constructor first allocates a native object through the pointer overload. It then invokes that
 * native constructor on the new object and rethrows any exception the native side reports.
 */
using Unity.Entities;
using Unity.Mathematics;
using System;
using Unity.Collections.LowLevel;
using Unity.Collections;
using Il2CppInterop.Common;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Common.XrefScans;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Injection;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using Il2CppInterop.Runtime.Runtime;

namespace Midalio
{
    public class MidalioAnimationInjectionSystemGroup : ComponentSystemGroup
    {
        private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_0;

        static MidalioAnimationInjectionSystemGroup()
        {
            Il2CppClassPointerStore<MidalioAnimationInjectionSystemGroup>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio", "MidalioAnimationInjectionSystemGroup");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<MidalioAnimationInjectionSystemGroup>.NativeClassPtr);
            // This stored method info is what the parameterless constructor later invokes, so the
            // lookup has to finish before any instance is built.
            NativeMethodInfoPtr__ctor_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<MidalioAnimationInjectionSystemGroup>.NativeClassPtr, 100665236);
        }

        [CallerCount(0)]
        [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2141204, XrefRangeEnd = 2141208, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
        public unsafe MidalioAnimationInjectionSystemGroup() : this(IL2CPP.il2cpp_object_new(Il2CppClassPointerStore<MidalioAnimationInjectionSystemGroup>.NativeClassPtr))
        {
            nint exception = default;
            // The native constructor takes no parameters, so a null argument array is passed.
            void** arguments = null;
            IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr__ctor_Public_Void_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), arguments, ref exception);
            // Turns a non-zero native exception pointer into a managed exception, so a failed
            // native constructor reaches the caller.
            Il2CppException.RaiseExceptionIfNecessary(exception);
        }

        /// <summary>
        /// Serves objects already created natively, and the parameterless constructor, which passes
        /// the pointer from il2cpp_object_new here.
        /// </summary>
        public MidalioAnimationInjectionSystemGroup(
#pragma warning disable CS0618
            System.IntPtr pointer) : base(pointer)
#pragma warning restore CS0618
        {
        }
    }
}
