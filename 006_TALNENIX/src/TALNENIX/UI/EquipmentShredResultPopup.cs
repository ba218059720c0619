/*
 * Shred result popup that shows only the summed amount of all rewards and fires the animator's
 * "Open" trigger when it opens.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Welnoria.Techtree;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// 장비 분해 결과창.
    /// </summary>
    public class EquipmentShredResultPopup : BasePopup
    {
        [SerializeField] private TMP_Text _sumText;
        [SerializeField] 
        private Animator _animator;

        public void SetData(List<(TechtreeResources, int)> rewards)
        {
            // Resource types are ignored. For example, amounts 1200 and 300 give 1500, shown with
            // group separators by "N0", and an empty list shows 0.
            var sum = rewards.Sum(x => x.Item2);
            _sumText.text = sum.ToString("N0");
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
