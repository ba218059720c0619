/*
 * Defines a serializable group of skill unlock entries and a scroller cell that shows one entry,
 * hiding the cell's root when its payload is null.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    [System.Serializable]
    public sealed class SkillUnlockInfoHolderData
    {
        public SkillUnlockType Type;
        public List<SkillUnlockData> DataList;
        public int DataStartIndex;
    }
    
    public class SkillUnlockInfoSlot : EnhancedScrollerSlot
    {
        [SerializeField] private GameObject root;
        [SerializeField] private SkillUnlockInfo info;
        
        public GameObject Root => root;
        public SkillUnlockInfo Info => info;

        public override void SetData(EnhancedScrollerSlotData data)
        {
            base.SetData(data);

            if (data.Payload == null)
            {
                root.SetActive(false);
            }
            else
            {
                root.SetActive(true);
            }
            
            // SetUp is called even for a hidden cell, and a payload that is not a SkillUnlockData
            // reaches it as null through the as cast.
            info.SetUp(data.Payload as SkillUnlockData);
        }
    }
}
