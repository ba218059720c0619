/*
 * Defines a profiler counter struct, generic over a value type, built from a category, name and
 * data unit.
 */
using System.Runtime.CompilerServices;
using UnityEngine.Bindings;

namespace Unity.Profiling
{
    public struct ProfilerCounter<T> where T : struct
    {
        /// <summary>
        /// Asks the JIT to inline construction into each caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ProfilerCounter(ProfilerCategory category, string name, ProfilerMarkerDataUnit dataUnit)
        {
        }
    }
}
