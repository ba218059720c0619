/*
 * Unity asset for one attendance season. It holds a season number, a list of daily rewards, and a
 * private label string built from daily.Count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Welnoria;
using Welnoria.Attributes;

namespace TALNENIX.Model
{
    [Serializable]
    public class AttendanceMeta : ScriptableObject
    {
        public int season = 0;

        string numOfDays => $"일차 수: {daily.Count}";


        public List<AttendanceDailyReward> daily = new List<AttendanceDailyReward>();
    }
}
