using System;
using Dradaria.Network;
using Welnoria.Techtree;

namespace TALNENIX.Model
{
    /// <summary>
    /// A resource (energy) that refills by recoveryAmount every recoveryPeriod seconds up to
    /// maxAmount. lastTimeAdded is the Unix second the current refill period started.
    /// </summary>
    public class AutoRecoveryResources : TechtreeResources
    {
        public int maxAmount;
        public long recoveryPeriod = 600;
        public int recoveryAmount = 1;
        public long lastTimeAdded;

        /// <summary>
        /// Adds what has refilled since lastTimeAdded, then returns the time to the next refill
        /// (zero when full).
        /// </summary>
        public TimeSpan GetTimeLeft()
        {
            long now = NetworkService.Instance.NowUnixSecond;
            if (value >= maxAmount || recoveryPeriod <= 0)
            {
                lastTimeAdded = now;
                return TimeSpan.Zero;
            }

            long periods = (now - lastTimeAdded) / recoveryPeriod;
            if (periods > 0)
            {
                value = (int)Math.Min(maxAmount, value + periods * recoveryAmount);
                lastTimeAdded = value >= maxAmount ? now : lastTimeAdded + periods * recoveryPeriod;
                if (value >= maxAmount)
                    return TimeSpan.Zero;
            }
            return TimeSpan.FromSeconds(lastTimeAdded + recoveryPeriod - now);
        }

        public virtual void LoadDTO(AutoRecoveryDTO dto)
        {
            SetValue(dto.Value);
            lastTimeAdded = dto.LastTimeAdded;
        }
    }
}
