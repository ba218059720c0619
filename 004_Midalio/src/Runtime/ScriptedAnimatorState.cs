/*
 * Declares three value types whose fields sit at fixed byte offsets matching native IL2CPP data
 * for a clip, its outgoing transition and a layered scripted animator state, so their memory can
 * be read or written as these structs. Each static constructor first stores the native class
 * pointer, runs the native class initializer, then looks up per-field handles by name.
 * ScriptedAnimatorState also resolves two method handles by metadata token. ScriptedAnimatorState
 * embeds ClipState twice, once directly and once inside OutTransition, so a change to ClipState's
 * offsets shifts both containing layouts.
 */
using System.Runtime.InteropServices;
using Unity.Entities;
using Il2CppInterop.Runtime;

namespace Midalio.Runtime
{
    /// <summary>
    /// Explicit offsets must match the native layout exactly. The float fields take 4 bytes each:
    /// 8, 12, 16, 20.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct ClipState
    {
        [FieldOffset(0)]
        public BlobAssetReference<AnimationClipBlob> Clip;
        [FieldOffset(8)]
        public float Speed;
        [FieldOffset(12)]
        public float TimeInAnimation;
        [FieldOffset(16)]
        public float TimeInTransition;
        [FieldOffset(20)]
        public float TransitionDuration;
        /// <summary>
        /// HasStarted is the last field. OutTransition places its next field at 32, so bytes 25 to
        /// 31 of this struct are padding.
        /// </summary>
        [FieldOffset(24)]
        public bool HasStarted;

        /// <summary>
        /// These are field handles looked up by name. None of them is read in this struct.
        /// </summary>
        private static readonly nint NativeFieldInfoPtr_Clip;
        private static readonly nint NativeFieldInfoPtr_Speed;
        private static readonly nint NativeFieldInfoPtr_TimeInAnimation;
        private static readonly nint NativeFieldInfoPtr_TimeInTransition;
        private static readonly nint NativeFieldInfoPtr_TransitionDuration;
        private static readonly nint NativeFieldInfoPtr_HasStarted;

        static ClipState()
        {
            // The class pointer is stored before anything else because every following lookup
            // reads it from the store.
            Il2CppClassPointerStore<ClipState>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio.Runtime", "ClipState");
            // Runs the native class initializer so the class is ready before its fields are looked
            // up.
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<ClipState>.NativeClassPtr);
            NativeFieldInfoPtr_Clip = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ClipState>.NativeClassPtr, "Clip");;
            NativeFieldInfoPtr_Speed = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ClipState>.NativeClassPtr, "Speed");;
            NativeFieldInfoPtr_TimeInAnimation = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ClipState>.NativeClassPtr, "TimeInAnimation");;
            NativeFieldInfoPtr_TimeInTransition = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ClipState>.NativeClassPtr, "TimeInTransition");;
            NativeFieldInfoPtr_TransitionDuration = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ClipState>.NativeClassPtr, "TransitionDuration");;
            NativeFieldInfoPtr_HasStarted = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ClipState>.NativeClassPtr, "HasStarted");;
        }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct OutTransition
    {
        /// <summary>
        /// The nested ClipState fills bytes 0 to 31. TimeInTransition begins right after it.
        /// </summary>
        [FieldOffset(0)]
        public ClipState ClipState;
        [FieldOffset(32)]
        public float TimeInTransition;
        /// <summary>
        /// This ends at byte 40, which is the size that ScriptedAnimatorState reserves for this
        /// struct: 40 minus 8.
        /// </summary>
        [FieldOffset(36)]
        public float TransitionOutDuration;

        private static readonly nint NativeFieldInfoPtr_ClipState;
        private static readonly nint NativeFieldInfoPtr_TimeInTransition;
        private static readonly nint NativeFieldInfoPtr_TransitionOutDuration;

        static OutTransition()
        {
            Il2CppClassPointerStore<OutTransition>.NativeClassPtr = IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio.Runtime", "OutTransition");
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<OutTransition>.NativeClassPtr);
            // Each field handle is looked up by the exact field name in quotes, so renaming a
            // field here requires changing the matching string.
            NativeFieldInfoPtr_ClipState = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<OutTransition>.NativeClassPtr, "ClipState");
            NativeFieldInfoPtr_TimeInTransition = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<OutTransition>.NativeClassPtr, "TimeInTransition");;
            NativeFieldInfoPtr_TransitionOutDuration = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<OutTransition>.NativeClassPtr, "TransitionOutDuration");;
        }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct ScriptedAnimatorState
    {
        /// <summary>
        /// LayerIndex takes 4 bytes. Bytes 4 to 7 stay as padding because CurrentAnimation starts
        /// at 8.
        /// </summary>
        [FieldOffset(0)]
        public int LayerIndex;
        [FieldOffset(8)]
        public ClipState CurrentAnimation;
        /// <summary>
        /// 8 plus ClipState's 32 bytes gives offset 40.
        /// </summary>
        [FieldOffset(40)]
        public OutTransition TransitionOutState;

        /// <summary>
        /// Handles for the native Reset and CrossFade methods.
        /// </summary>
        private static readonly nint NativeMethodInfoPtr_Reset_Public_Void_0;
        private static readonly nint NativeFieldInfoPtr_LayerIndex;
        private static readonly nint NativeMethodInfoPtr_CrossFade_Public_Void_BlobAssetReference_1_AnimationClipBlob_Single_Single_Single_0;
        private static readonly nint NativeFieldInfoPtr_TransitionOutState;
        private static readonly nint NativeFieldInfoPtr_CurrentAnimation;
        static ScriptedAnimatorState()
        {
            Il2CppClassPointerStore<ScriptedAnimatorState>.NativeClassPtr = Il2CppInterop.Runtime.IL2CPP.GetIl2CppClass("Midalio.Runtime.dll", "Midalio.Runtime", "ScriptedAnimatorState");;
            IL2CPP.il2cpp_runtime_class_init(Il2CppClassPointerStore<ScriptedAnimatorState>.NativeClassPtr);
            NativeFieldInfoPtr_LayerIndex = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ScriptedAnimatorState>.NativeClassPtr, "LayerIndex");;
            NativeFieldInfoPtr_CurrentAnimation = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ScriptedAnimatorState>.NativeClassPtr, "CurrentAnimation");;
            NativeFieldInfoPtr_TransitionOutState = IL2CPP.GetIl2CppField(Il2CppClassPointerStore<ScriptedAnimatorState>.NativeClassPtr, "TransitionOutState");;
            // Methods are resolved by numeric metadata token, not by name, so the token must match
            // the loaded assembly.
            NativeMethodInfoPtr_Reset_Public_Void_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ScriptedAnimatorState>.NativeClassPtr, 100665437);
            NativeMethodInfoPtr_CrossFade_Public_Void_BlobAssetReference_1_AnimationClipBlob_Single_Single_Single_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<ScriptedAnimatorState>.NativeClassPtr, 100665438);
        }
    }
}
