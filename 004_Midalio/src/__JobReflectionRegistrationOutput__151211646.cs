/*
 * Exposes two static native methods of a class in Midalio.Runtime.dll to managed code. The static
 * constructor stores the class pointer and resolves both method pointers by metadata token. Each
 * public method invokes its own stored pointer with no instance and no arguments, then raises any
 * native exception as a managed one. C# runs the static constructor on first access to the class,
 * so both pointers are set before either call.
 */
using System;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Attributes;
using Il2CppInterop.Runtime.Runtime;
using Il2CppInterop.Runtime.Injection;
using Il2CppInterop.Common.Attributes;

public unsafe class __JobReflectionRegistrationOutput__151211646 : Il2CppSystem.Object
{
    /// <summary>
    /// Holds the native method handle used by CreateJobReflectionData and is set once in the static
    /// constructor.
    /// </summary>
    private static readonly IntPtr NativeMethodInfoPtr_CreateJobReflectionData_Public_Static_Void_0;
    
    private static readonly IntPtr NativeMethodInfoPtr_EarlyInit_Public_Static_Void_0;

    static __JobReflectionRegistrationOutput__151211646()
    {
        Il2CppClassPointerStore<__JobReflectionRegistrationOutput__151211646>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "", "__JobReflectionRegistrationOutput__151211646");
        NativeMethodInfoPtr_CreateJobReflectionData_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<__JobReflectionRegistrationOutput__151211646>.NativeClassPtr, 100665519);
        NativeMethodInfoPtr_EarlyInit_Public_Static_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<__JobReflectionRegistrationOutput__151211646>.NativeClassPtr, 100665520);
    }

    [CallerCount(1)]
    [CachedScanResults(RefRangeStart = 2144409, RefRangeEnd = 2144410, XrefRangeStart = 2143997, XrefRangeEnd = 2144409, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
    public static void CreateJobReflectionData()
    {
        // This starts at zero, and the native call stores an exception pointer here if one is
        // thrown.
        IntPtr exc = new IntPtr(0);
        IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_CreateJobReflectionData_Public_Static_Void_0, IntPtr.Zero, (void**) null, ref exc);
        Il2CppException.RaiseExceptionIfNecessary(exc);
    }

    [CallerCount(0)]
    [CachedScanResults(RefRangeStart = 0, RefRangeEnd = 0, XrefRangeStart = 2144410, XrefRangeEnd = 2144411, MetadataInitTokenRva = 0L, MetadataInitFlagRva = 0L)]
    public static void EarlyInit()
    {
        // RaiseExceptionIfNecessary below inspects the same kind of out value.
        IntPtr exc = new IntPtr(0);
        IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_EarlyInit_Public_Static_Void_0, IntPtr.Zero, (void**) null, ref exc);
        Il2CppException.RaiseExceptionIfNecessary(exc);
    }

    /// <summary>
    /// Wraps an existing native object pointer rather than creating a new object.
    /// </summary>
    public __JobReflectionRegistrationOutput__151211646(System.IntPtr pointer) : base(pointer)
    {
    }
}
