using TALNENIX.Manager;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Host
{
    public class HostTests : EngineTest
    {
        [Fact]
        public void StartWaitsForThePlatformAndLoadsTheIntroScene()
        {
            global::Host.Program.Start(DataPath);
            // 300 frames leave time for the platform to initialize and the Intro scene to load.
            Engine.Run(300);

            Assert.True(DevicePlatformTypeManager.Instance.IsPlatformInitialized);
            Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        }
    }
}
