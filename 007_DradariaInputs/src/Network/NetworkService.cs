using System;

namespace Dradaria.Network
{
    /// <summary>
    /// Network service; gives the current time in Unix seconds.
    /// </summary>
    public class NetworkService : Singleton<NetworkService>
    {
        public long NowUnixSecond => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
