using UnityEngine;
using UnityEngine.Events;

namespace TALNENIX.UI
{
    public static class UIExtensions
    {
        /// <summary>
        /// Adds the listener unless an equal one is already there, so calling this again does not
        /// make it run twice.
        /// </summary>
        public static void AddListenerOnce(this UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.RemoveListener(call);
            unityEvent.AddListener(call);
        }

        /// <summary>
        /// The same string always gives the same colour (the hash is computed here, not taken
        /// from string.GetHashCode, which changes between runs).
        /// </summary>
        public static Color RandomColorFromString(this string value)
        {
            int hash = 17;
            foreach (char c in value)
            {
                hash = unchecked(hash * 31 + c);
            }
            var random = new System.Random(hash);
            return new Color((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble());
        }
    }
}
