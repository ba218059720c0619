using Dradaria.Network;
using Welnoria;

namespace TALNENIX.Model
{
    /// <summary>
    /// Work that earns its rewards while the player is away: the rewards grow from startTime (Unix
    /// seconds) until maxRewardDuration seconds have passed.
    /// </summary>
    public class IdleWorkData : DataObject
    {
        public long maxRewardDuration;
        public long startTime;

        public bool isMaxRewardActive()
        {
            return NetworkService.Instance.NowUnixSecond - startTime >= maxRewardDuration;
        }

        public virtual void LoadDTO(IdleWorkDTO dto)
        {
            startTime = dto.StartTime;
        }
    }
}
