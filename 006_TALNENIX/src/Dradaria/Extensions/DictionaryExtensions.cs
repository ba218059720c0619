using System.Collections.Generic;

namespace Dradaria.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Adds the pair, or replaces the value when the key is already there.
        /// </summary>
        public static void Set<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }
}
