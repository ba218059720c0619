/*
 * Unity asset that holds a list of AttendanceMeta season assets.
 */
using System;
using System.Collections.Generic;
using Welnoria;
using Welnoria.Attributes;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class AttendanceConfig : ScriptableObject
    {
        public List<AttendanceMeta> activeSeasonList = new List<AttendanceMeta>();
    }
}
