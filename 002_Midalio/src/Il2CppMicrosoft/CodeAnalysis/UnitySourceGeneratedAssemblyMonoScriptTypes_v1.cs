#pragma warning disable 1591

using Il2CppInterop.Runtime;

namespace Il2CppMicrosoft.CodeAnalysis
{
    public sealed class EmbeddedAttribute : global::Il2CppSystem.Attribute
    {
        /// <summary>
        /// Handle of the native parameterless constructor. It is set once in the static constructor
        /// and read by the parameterless wrapper constructor below.
        /// </summary>
        private static readonly global::System.IntPtr NativeMethodInfoPtr__ctor_Public_Void_0;

        static EmbeddedAttribute()
        {
            // The class pointer is stored first because the class-init call and the method lookup
            // read it, and so does il2cpp_object_new in the constructor.
            Il2CppClassPointerStore<EmbeddedAttribute>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Toolbox.dll", "Microsoft.CodeAnalysis", "EmbeddedAttribute");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<EmbeddedAttribute>.NativeClassPtr);
            EmbeddedAttribute.NativeMethodInfoPtr__ctor_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<EmbeddedAttribute>.NativeClassPtr, 100663297);
        }

        // Constructors
        [global::Il2CppInterop.Common.Attributes.CallerCount(7)]
        [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
        public unsafe EmbeddedAttribute() : this(IL2CPP.il2cpp_object_new(Il2CppClassPointerStore<EmbeddedAttribute>.NativeClassPtr))
        {
            // The chained this(...) call has already allocated the native object and bound this
            // wrapper to it, so the body only runs the native constructor. ex receives any
            // exception the runtime reports, and RaiseExceptionIfNecessary rethrows it as a
            // managed exception.
            global::System.IntPtr ex = global::System.IntPtr.Zero;
            void** __args = null;
            var __retval = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr__ctor_Public_Void_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)__args, ref ex);
            Il2CppException.RaiseExceptionIfNecessary(ex);
        }

        /// <summary>
        /// Wraps an existing native object without running its constructor.
        /// </summary>
        public EmbeddedAttribute(global::System.IntPtr pointer) : base(pointer){}

    }

}

namespace Il2CppSystem.Runtime.CompilerServices
{
    public sealed class IsUnmanagedAttribute : global::Il2CppSystem.Attribute
    {
        private static readonly global::System.IntPtr NativeMethodInfoPtr__ctor_Public_Void_0;

        static IsUnmanagedAttribute()
        {
            // Same order as in EmbeddedAttribute: first the class pointer, then runtime init, then
            // the constructor handle that reads that pointer.
            Il2CppClassPointerStore<IsUnmanagedAttribute>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Toolbox.dll", "System.Runtime.CompilerServices", "IsUnmanagedAttribute");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<IsUnmanagedAttribute>.NativeClassPtr);
            IsUnmanagedAttribute.NativeMethodInfoPtr__ctor_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<IsUnmanagedAttribute>.NativeClassPtr, 100663298);
        }

        // Constructors
        [global::Il2CppInterop.Common.Attributes.CallerCount(7)]
        [global::Il2CppInterop.Common.Attributes.CachedScanResults(RefRangeStart = 40, RefRangeEnd = 47, XrefRangeStart = 40, XrefRangeEnd = 47, MetadataInitTokenRva = 0, MetadataInitFlagRva = 0)]
        public unsafe IsUnmanagedAttribute() : this(IL2CPP.il2cpp_object_new(Il2CppClassPointerStore<IsUnmanagedAttribute>.NativeClassPtr))
        {
            global::System.IntPtr ex = global::System.IntPtr.Zero;
            void** __args = null;
            var __retval = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr__ctor_Public_Void_0, IL2CPP.Il2CppObjectBaseToPtrNotNull(this), (void**)__args, ref ex);
            Il2CppException.RaiseExceptionIfNecessary(ex);
        }

        public IsUnmanagedAttribute(global::System.IntPtr pointer) : base(pointer){}

    }

}

#pragma warning restore 1591
