/*
 * Serializable enum of infinity-mode result pages; None is the zero value, so an unset field means
 * no page.
 */
using System;

namespace TALNENIX.UI
{
    [Serializable]
    public enum InfinityModeResultPageType
    {
        None,
        Result,
        Reward, 
        Leaderboard,
        Record
    }
}
