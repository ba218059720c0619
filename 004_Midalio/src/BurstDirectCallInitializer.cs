/*
 * Wraps a native IL2CPP class so managed code can call its static Initialize method. The static
 * constructor finds the class in Midalio.Runtime.dll by the name "$BurstDirectCallInitializer" and
 * runs the native class initializer. It then looks up the method by metadata token. Initialize
 * invokes that stored method pointer with no instance and no arguments, and any native exception
 * is raised as a managed one.
 */
using System;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Attributes;
using Il2CppInterop.Runtime.InteropTypes.Fields;
using Il2CppInterop.Runtime.Runtime;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Common.Attributes;

[ObfuscatedName("$BurstDirectCallInitializer")]
public abstract class BurstDirectCallInitializer : Il2CppSystem.Object
{
    private static readonly IntPtr NativeMethodInfoPtr_Initialize_Private_Static_Void_0;

    static BurstDirectCallInitializer()
    {
        Il2CppClassPointerStore<BurstDirectCallInitializer>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "", "$BurstDirectCallInitializer");
        IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<BurstDirectCallInitializer>.NativeClassPtr);
        NativeMethodInfoPtr_Initialize_Private_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<BurstDirectCallInitializer>.NativeClassPtr, 100665521);
    }

    [CallerCount(0)]
    [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2144411, XrefRangeEnd = 2144501, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
    public static unsafe void Initialize()
    {
        // The native call writes an exception pointer here; zero means success.
        IntPtr exc = new IntPtr(0);
        IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Initialize_Private_Static_Void_0, IntPtr.Zero, (void**) null, ref exc);
        Il2CppException.RaiseExceptionIfNecessary(exc);
    }

    /// <summary>
    /// Wraps an existing native object pointer; being abstract, only derived types call it.
    /// </summary>
    public BurstDirectCallInitializer(System.IntPtr pointer) : base(pointer)
    {
    }
}
