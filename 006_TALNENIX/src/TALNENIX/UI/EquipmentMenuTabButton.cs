using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using DG.Tweening;
using TMPro;
using System;
using Dradaria;
using Dradaria.Extensions;

namespace TALNENIX.UI
{
    /// <summary>
    /// 장비 탭에서 사용하는 메뉴 탭 버튼
    /// </summary>
    [Serializable]
    public class EquipmentMenuTabButton : MenuTabButton<InventoryTabType>
    {
        [SerializeField] private InventoryTabType _type;
        [SerializeField] private GameObject newMark;
        /// <summary>
        /// Remembers the last page so state events can redo the check without being told the page.
        /// </summary>
        private PageType currentPageType;

        /// <summary>
        /// 탭 버튼이 표시하는 오브젝트의 조각 타입
        /// </summary>
        public override InventoryTabType Type => _type;

        /* 오브젝트의 조각 타입을 형변환해서 사용 */
        public EquipmentTypeTarget TypeTarget => _type.ToEquipmentTypeTarget();

        private void OnEnable()
        {
            // Subscribing only while enabled means a hidden button does not update its mark and
            // gets recounted when UpdateNewMark is called again.
            NewItemStateManager.StateChanged += OnNewStateChanged;
        }

        private void OnDisable()
        {
            NewItemStateManager.StateChanged -= OnNewStateChanged;
        }

        /// <summary>
        /// 새로 획득한 장비 표시 업데이트
        /// </summary>
        /// <param name="pageType">탭이 속해있는 페이지의 타입</param>
        public void UpdateNewMark(PageType pageType)
        {
            // 페이지 타입 업데이트
            currentPageType = pageType;

            if (newMark == null)
            {
                return;
            }

            bool isActive;

            // 페이지 타입별로 다른 조건으로 표시 여부 결정
            if (currentPageType == PageType.EquipmentMixPage)
            {
                // 합성 페이지: 합성 가능한 장비가 있을 때만 표시
                isActive = MMSingleton<NewItemStateManager>.Instance.HasMixableItems(_type);
            }
            else if (currentPageType == PageType.EquipmentEnhancePage)
            {
                // 강화 페이지: 강화 가능한 장비가 있을 때만 표시
                isActive = MMSingleton<NewItemStateManager>.Instance.HasEnhanceableItems(_type);
            }
            else if (currentPageType == PageType.EquipmentShredPage)
            {
                // 분쇄 페이지: 분쇄 가능한 장비가 있을 때만 표시
                isActive = MMSingleton<NewItemStateManager>.Instance.HasShredableItems(_type);
            }
            else
            {
                // 기본 페이지: 장비 수 기반 표시/숨김
                isActive = MMSingleton<NewItemStateManager>.Instance.GetItemNewCount(_type) > 0;
            }

            D.Log($"[EquipmentMenuTabButton] {_type} new mark: {isActive}");
            newMark.SetActive(isActive);
        }

        /// <summary>
        /// NewItemStateManager의 상태 변경 이벤트 핸들러
        /// </summary>
        private void OnNewStateChanged()
        {
            UpdateNewMark(currentPageType);
        }
    }
}
