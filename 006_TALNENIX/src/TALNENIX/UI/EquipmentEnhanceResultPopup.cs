/*
 * Enhancement result popup. SetData fills the item info view with the given item at the level
 * GetLevel reports. Open fires the animator's "Open" trigger when an animator is assigned.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using DG.Tweening;
using MoreMountains.Tools;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Localization.Components;

namespace TALNENIX.UI
{
    /// <summary>
    /// 장비 강화 결과창.
    /// </summary>
    public class EquipmentEnhanceResultPopup : BasePopup
    {
        [SerializeField] 
        private InventoryBaseItemInfo _info;
        [SerializeField] 
        private LocalizeStringEvent _titleText;
        [SerializeField] 
        private Animator _animator;
        
        /// <summary>
        /// Exposes the info view to callers that need it after SetData.
        /// </summary>
        public InventoryBaseItemInfo Info => _info;

        public void SetData(IInventoryItemData data)
        {
            _info.SetUp(data, data.GetLevel());
        }

        public override void Open()
        {
            base.Open();
            if (_animator != null)
            {
                _animator.SetTrigger("Open");
            }
        }
    }
}
