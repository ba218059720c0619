/*
 * Unity asset that lists DLC entries for one platform. GetAllSkuIds returns each entry's productId
 * in list order, duplicates included.
 */
using TALNENIX.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Model
{
    public class DLCCheckCollection : ScriptableObject
    {
        [SerializeField] DLCPlatformType platformType;
        public DLCPlatformType PlatformType => platformType;
        
        public List<DLCData> DLCList => dlcList;
        [SerializeField] List<DLCData> dlcList = new List<DLCData>();

        public List<string> GetAllSkuIds()
        {
            return dlcList.Select(dlc => dlc.productId).ToList();
        }
    }
}
