/*
 * Thin static wrappers over Unity's Debug log; Warn and LogWarning, and Error and LogError, are
 * pairs of names for the same call.
 */
using UnityEngine;

namespace Dradaria
{
    /// <summary>
    /// Dradaria's logger; writes to the Unity console (Debug).
    /// </summary>
    public static class D
    {
        public static void Log(object message) => Debug.Log(message);

        public static void Warn(object message) => Debug.LogWarning(message);

        public static void LogWarning(object message) => Debug.LogWarning(message);

        public static void LogError(object message) => Debug.LogError(message);

        public static void Error(object message) => Debug.LogError(message);
    }
}
