/*
 * Asset data for notices: a config asset lists the active NoticeData entries, each holding its
 * notice type, title and content keys, and start and end dates kept as plain strings that nothing
 * here parses or checks.
 */
using System.Collections.Generic;
using UnityEngine;
using Dradaria.Common.Enum;
using TALNENIX.Common;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class NoticeConfig : ScriptableObject
    {
        public List<NoticeData> ActiveNoticeList;
    }

    [System.Serializable]
    public class NoticeData : ScriptableObjectWithId
    {
        public NoticeType Type;
        public string TitleKey;
        public string ContentKey;
        public string StartDate;
        public string EndDate;
    }
}
