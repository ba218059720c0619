using System;

namespace TALNENIX.Model
{
    /// <summary>
    /// The reward row of one attendance day (AttendanceMeta.daily); nothing reads its content yet.
    /// </summary>
    [Serializable]
    public class AttendanceDailyReward
    {
    }
}
