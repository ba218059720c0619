using System;
using System.Collections.Generic;
using MemoryPack;
using Newtonsoft.Json;

namespace TALNENIX.Manager
{
    /// <summary>
    /// The save file's key-value store. Each value is kept as a JSON string, so any save type can
    /// go in without MemoryPack attributes; the store itself is written with MemoryPack.
    /// </summary>
    [MemoryPackable]
    public partial class LocalStorage
    {
        public string Version { get; set; }

        /// <summary>
        /// Stamped (UTC) on every Set and Remove, so a save can tell whether anything changed since it ran.
        /// </summary>
        public DateTime LastSetTime { get; set; }

        public Dictionary<string, string> Storage { get; set; } = new Dictionary<string, string>();

        [MemoryPackConstructor]
        public LocalStorage()
        {
        }

        public LocalStorage(string version)
        {
            Version = version;
        }

        public bool Has(string key)
        {
            return Storage.ContainsKey(key);
        }

        /// <summary>
        /// The stored value, or defaultValue when the key is missing.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            if (!Storage.TryGetValue(key, out var json))
                return defaultValue;
            return JsonConvert.DeserializeObject<T>(json);
        }

        public void Set<T>(string key, T value)
        {
            Storage[key] = JsonConvert.SerializeObject(value);
            LastSetTime = DateTime.UtcNow;
        }

        public void Remove(string key)
        {
            Storage.Remove(key);
            LastSetTime = DateTime.UtcNow;
        }
    }
}
