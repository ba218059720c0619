/*
 * Unity asset that lists the purchasable products for one commerce platform. Each entry ties a
 * product id to a product type and a UI on/off variable. Lookups walk the serialized list on every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Techtree;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Timeline;
using Cysharp.Threading.Tasks;
using TALNENIX.Model;
using MyBox;


namespace TALNENIX.Model
{
    public class CommerceCollection : ScriptableObject
    {
        [SerializeField] CommercePlatformType platformType;
        public CommercePlatformType PlatformType => platformType;

        public List<CommerceData> CommerceList => commerceList;
        [SerializeField] List<CommerceData> commerceList = new List<CommerceData>();

        /// <summary>
        /// Returns the first entry whose productId matches, or null if none matches. If two entries
        /// share an id, the later one can never be returned.
        /// </summary>
        public CommerceData GetCommerceData(string productId)
        {
            return commerceList.Find(item => item.productId == productId);
        }

        /// <summary>
        /// Keeps list order and keeps duplicates, one id per entry.
        /// </summary>
        public List<string> GetAllProductIds()
        {
            return commerceList.Select(item => item.productId).ToList();
        }
    }

    [Serializable]
    public class CommerceData
    {
        public string productId;
        public CommerceProductType productType;
        public UIOnOffVariable uiOnOffVariable;
    }
}
