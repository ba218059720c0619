/*
 * Holds Unity type names and a root-bone name, plus 32-bit hashes of both type names computed at
 * type initialization.
 */
using System;
using Unity.Entities;

namespace Midalio
{
    public abstract class SpecialBones
    {
        public static string UnnamedRootBoneName = "Unnamed Game Object";
        public static string AnimatorTypeName = "UnityEngine.Animator";
        /// <summary>
        /// Cast keeps the low 32 bits of the 64-bit hash.
        /// </summary>
        public static readonly uint AnimatorTypeNameHash = (uint)TypeHash.FNV1A64(AnimatorTypeName);
        public static string SkinnedMeshTypeName = "UnityEngine.SkinnedMeshRenderer";
        public static readonly uint SkinnedMeshTypeNameHash = (uint)TypeHash.FNV1A64(SkinnedMeshTypeName);
    }
}
