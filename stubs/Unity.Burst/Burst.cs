// Stand-in for Unity.Burst: the compile attribute only (code runs as plain .NET), and the intrinsics
// namespace that a system imports.
using System;

namespace Unity.Burst
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Assembly)]
    public partial class BurstCompileAttribute : Attribute
    {
    }
}

namespace Unity.Burst.Intrinsics
{
    /// <summary>A 128-bit SIMD value; here only so that the namespace exists.</summary>
    public partial struct v128
    {
    }
}
