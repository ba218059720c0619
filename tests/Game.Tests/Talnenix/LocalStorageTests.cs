/*
 * Checks that a LocalStorage survives a MemoryPack serialize-and-deserialize round trip. The test
 * compares its version, its last-set time, a stored cache object, and the default returned for a
 * missing key.
 */
using MemoryPack;
using TALNENIX.Manager;
using TALNENIX.Model;
using Xunit;

namespace Game.Tests.Talnenix
{
    public class LocalStorageTests
    {
        [Fact]
        public void Values_survive_the_save_file_round_trip()
        {
            var storage = new LocalStorage("1.0");
            storage.Set("cache", new InfinityDungeonCache { KillCount = 7 });

            // The round trip goes through bytes, so every asserted value must be carried by the
            // serialized form.
            var loaded = MemoryPackSerializer.Deserialize<LocalStorage>(MemoryPackSerializer.Serialize(storage));

            Assert.Equal("1.0", loaded.Version);
            Assert.NotEqual(default, loaded.LastSetTime);
            // Set stamps a time, and the loaded copy carries the same stamp.
            Assert.Equal(storage.LastSetTime, loaded.LastSetTime);
            Assert.Equal(7, loaded.Get<InfinityDungeonCache>("cache", null).KillCount);
            Assert.Equal(3, loaded.Get("missing", 3));
        }
    }
}
