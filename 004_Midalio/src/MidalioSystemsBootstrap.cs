/*
 * Exposes a native IL2CPP class as a Unity Entities SystemBase so managed code can create it and
 * call into it. The static constructor finds the native class by assembly, namespace and class
 * name, runs its class initializer, and looks up four method handles by metadata token. Each
 * wrapper method passes one cached handle to il2cpp_runtime_invoke and then rethrows any native
 * exception as a managed one. Every call reads fields set by the static constructor, so that
 * constructor must finish first.
 */
using System;
using Il2CppInterop.Common.Attributes;
using Il2CppInterop.Runtime;

namespace Midalio;

public unsafe class MidalioSystemsBootstrap : Unity.Entities.SystemBase
{
    /// <summary>
    /// The static constructor sets these four handles once, and each wrapper method uses exactly
    /// one of them.
    /// </summary>
    private static readonly nint NativeMethodInfoPtr_OnCreate_Protected_Virtual_Void_0;

    private static readonly nint NativeMethodInfoPtr_IsClientOrLocalSimulationWorld_Public_Static_Boolean_World_0;

    private static readonly nint NativeMethodInfoPtr_OnUpdate_Protected_Virtual_Void_0;

    private static readonly nint NativeMethodInfoPtr__ctor_Public_Void_0;

    static MidalioSystemsBootstrap()
    {
        // Publishing the class pointer here lets the parameterless constructor allocate native
        // instances of this class.
        Il2CppClassPointerStore<MidalioSystemsBootstrap>.NativeClassPtr =
            IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio",
                                  "MidalioSystemsBootstrap");
        // The native class initializer runs before any method lookup or call, so native static
        // state is ready when a wrapper first invokes.
        IL2CPP.il2cpp_runtime_class_init(
            Il2CppClassPointerStore<MidalioSystemsBootstrap>.NativeClassPtr);
        // Lookups use tokens, not names, so each constant must identify the method whose handle it
        // is stored into.
        NativeMethodInfoPtr_OnCreate_Protected_Virtual_Void_0 =
            IL2CPP.GetIl2CppMethodByToken(
                Il2CppClassPointerStore<
                    MidalioSystemsBootstrap>.NativeClassPtr, 100665381);
        NativeMethodInfoPtr_IsClientOrLocalSimulationWorld_Public_Static_Boolean_World_0 =
            IL2CPP.GetIl2CppMethodByToken(
                Il2CppClassPointerStore<
                    MidalioSystemsBootstrap>.NativeClassPtr, 100665382);
        NativeMethodInfoPtr_OnUpdate_Protected_Virtual_Void_0 =
            IL2CPP.GetIl2CppMethodByToken(
                Il2CppClassPointerStore<
                    MidalioSystemsBootstrap>.NativeClassPtr, 100665383);
        NativeMethodInfoPtr__ctor_Public_Void_0 =
            IL2CPP.GetIl2CppMethodByToken(
                Il2CppClassPointerStore<
                    MidalioSystemsBootstrap>.NativeClassPtr, 100665384);
    }

    [CallerCount(0)]
    [CachedScanResults(RefRangeStart = 0x0, RefRangeEnd = 0x0, XrefRangeStart = 0x0, XrefRangeEnd = 0x0,
                       MetadataInitTokenRva = 0x0, MetadataInitFlagRva = 0x0)]
    public override void OnCreate ()
    {
        // The result is discarded, so this call serves only to check the instance before the
        // invoke.
        IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
        nint       exc = default;
        void      **ptr = null;
        // The virtual lookup on the live object means a native override runs if one exists. A null
        // argument pointer is passed because the method takes no parameters.
        IL2CPP.il2cpp_runtime_invoke(IL2CPP.il2cpp_object_get_virtual_method(
                                         IL2CPP.Il2CppObjectBaseToPtr(this),
                                         NativeMethodInfoPtr_OnCreate_Protected_Virtual_Void_0),
                                     IL2CPP.Il2CppObjectBaseToPtrNotNull(this),
                                     ptr, ref exc);
        // exc is set only when native code threw, and in that case the exception is raised here in
        // managed code.
        Il2CppException.RaiseExceptionIfNecessary(exc);
    }

    [CallerCount(0)]
    [CachedScanResults(RefRangeStart = 0x0, RefRangeEnd = 0x0, XrefRangeStart = 0x20AF10, XrefRangeEnd = 0x20AF14,
                       MetadataInitTokenRva = 0x0, MetadataInitFlagRva = 0x0)]
    public static bool IsClientOrLocalSimulationWorld (Unity.Entities.World w)
    {
        nint  exc = default;
        // This is a one-slot native argument array holding the world's object pointer.
        nint *ptr = stackalloc nint[1];
        *ptr = IL2CPP.Il2CppObjectBaseToPtr(w);
        // The call is static, so IntPtr.Zero is passed as the instance.
        var intPtr =
            IL2CPP.il2cpp_runtime_invoke(
                NativeMethodInfoPtr_IsClientOrLocalSimulationWorld_Public_Static_Boolean_World_0,
                IntPtr.Zero, (void **)ptr, ref exc);
        Il2CppException.RaiseExceptionIfNecessary(exc);
        // The bool comes back as a boxed native object, so it is unboxed and then read.
        return *(bool *)IL2CPP.il2cpp_object_unbox(intPtr);
    }

    [CallerCount(7)]
    [CachedScanResults(RefRangeStart = 0x28, RefRangeEnd = 0x2F, XrefRangeStart = 0x28, XrefRangeEnd = 0x2F,
                       MetadataInitTokenRva = 0x0, MetadataInitFlagRva = 0x0)]
    public override void OnUpdate ()
    {
        IL2CPP.Il2CppObjectBaseToPtrNotNull(this);
        nint       exc = default;
        void      **ptr = null;
        // This uses the same virtual dispatch as OnCreate, so a native override of OnUpdate takes
        // precedence.
        IL2CPP.il2cpp_runtime_invoke(IL2CPP.il2cpp_object_get_virtual_method(
                                         IL2CPP.Il2CppObjectBaseToPtr(this),
                                         NativeMethodInfoPtr_OnUpdate_Protected_Virtual_Void_0),
                                     IL2CPP.Il2CppObjectBaseToPtrNotNull(this),
                                     ptr, ref exc);
        Il2CppException.RaiseExceptionIfNecessary(exc);
    }

    [CallerCount(7)]
    [CachedScanResults(RefRangeStart = 0x28, RefRangeEnd = 0x2F, XrefRangeStart = 0x28, XrefRangeEnd = 0x2F,
                       MetadataInitTokenRva = 0x0, MetadataInitFlagRva = 0x0)]
    public MidalioSystemsBootstrap () : this(IL2CPP.il2cpp_object_new(
                                                  Il2CppClassPointerStore<
                                                      MidalioSystemsBootstrap>.
                                                      NativeClassPtr))
    {
        // The chained constructor has already allocated a native object, and here the native
        // constructor runs on it directly, without virtual lookup.
        nint  exc = default;
        void **ptr = null;
        IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr__ctor_Public_Void_0,
                                     IL2CPP.Il2CppObjectBaseToPtrNotNull(this),
                                     ptr, ref exc);
        Il2CppException.RaiseExceptionIfNecessary(exc);
    }

    /// <summary>
    /// This constructor wraps an existing native pointer without allocating or running any native
    /// constructor.
    /// </summary>
    public MidalioSystemsBootstrap (nint pointer) : base(pointer)
    {
    }
}
