// Stand-in for Unity's profiling types (Unity.Profiling, UnityEngine.Bindings) that 005's ProfilerCounter<T> names.
// Categories and units are plain values; nothing is recorded.
namespace Unity.Profiling
{
    public readonly struct ProfilerCategory
    {
        public readonly string Name;
        public ProfilerCategory(string name) { Name = name; }
    }

    public enum ProfilerMarkerDataUnit : byte
    {
        Undefined = 0,
        TimeNanoseconds = 1,
        Bytes = 2,
        Count = 3,
    }
}

namespace UnityEngine.Bindings
{
    internal static class BindingsNamespace { }
}
