/*
 * Infinity tower result popup made of pages that are shown one at a time. Awake collects every
 * BaseInfinityModePage beneath it, inactive ones included, keyed by each page's Type. Open shows
 * the Result page, and OpenPage hides all pages before showing the requested one.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    /// <summary>
    /// 무한의 탑 결과 팝업.
    /// </summary>
    public class InfinityModeResultPopup : BasePopup
    {
        [SerializeField]
        private InfinityModeResultPageType _currentPageType;
        /// <summary>
        /// 페이지.
        /// </summary>
        private Dictionary<InfinityModeResultPageType,BaseInfinityModePage> _pages;
        
        protected override void Awake()
        {
            base.Awake();
            BaseInfinityModePage[] pages = GetComponentsInChildren<BaseInfinityModePage>(true);
            // ToDictionary throws if two pages share the same Type.
            _pages = pages.ToDictionary(page => page.Type, page => page);
        }

        /// <summary>
        /// 팝업을 연다.
        /// </summary>
        public override void Open()
        {
            base.Open();
            OpenPage(InfinityModeResultPageType.Result);
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Lets UI events pass a page as a number. The number is cast to the enum, and a value with
        /// no matching page makes the lookup throw.
        /// </summary>
        public void OpenPage(int pageType)
        {
            OpenPage((InfinityModeResultPageType)pageType);
        }

        /// <summary>
        /// 페이지를 엽니다.
        /// </summary>
        public void OpenPage(InfinityModeResultPageType pageType)
        {
            _currentPageType = pageType;
            foreach (var page in _pages.Values)
            {
                page.Hide();
            }

            _pages[pageType].Show();
        }
    }
}
