/*
 * Mix result popup. SetData shows the combined equipment in the info view, and Open fires the
 * animator's "Open" trigger when an animator is assigned. This starts the reveal animation each
 * time the popup opens.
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
    /// 장비 합성 결과창.
    /// </summary>
    public class EquipmentMixResultPopup : BasePopup
    {
        /// <summary>
        /// 합성된 장비.
        /// </summary>
        [SerializeField] 
        private EquipmentInfo _info;
        
        /// <summary>
        /// 이름 텍스트.
        /// </summary>
        [SerializeField]
        private LocalizeStringEvent _titleText;

        /// <summary>
        /// 애니메이터.
        /// </summary>
        [SerializeField] 
        private Animator _animator;

        /// <summary>
        /// 합성된 장비.
        /// </summary>
        public EquipmentInfo Info => _info;

        public void SetData(EquipmentData data)
        {
            // The level comes from the data's level field as it stands when SetData is called.
            _info.SetUp(data, data.level);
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
