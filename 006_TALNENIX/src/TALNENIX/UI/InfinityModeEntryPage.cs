/*
 * Shows the infinity-mode entry sub page when the page opens and hides it on close. While the sub
 * page reports loading, the page turns off the input action trigger and the sub page's canvas
 * interactivity, and it turns both back on when loading ends.
 */
using System;
using TALNENIX.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TALNENIX.UI
{
    public class InfinityModeEntryPage : BasePage
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private InfinityModeEntrySubPage subPage;
        [SerializeField] InputActionTrigger inputActionTrigger;

        public override PageType Type => PageType.InfinityModeEntryPage;

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps the loading handler attached only
        /// while this object is active.
        /// </summary>
        private void OnEnable()
        {
            if (subPage != null)
            {
                subPage.OnLoadingStateChanged += HandleLoadingStateChanged;
            }
        }

        private void OnDisable()
        {
            if (subPage != null)
            {
                subPage.OnLoadingStateChanged -= HandleLoadingStateChanged;
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            subPage.Show();
        }

        protected override void OnClose()
        {
            base.OnClose();
            subPage.Hide();
        }

        private void HandleLoadingStateChanged(bool isLoading)
        {
            bool shouldEnable = !isLoading;

            if (inputActionTrigger != null)
            {
                inputActionTrigger.enabled = shouldEnable;
            }

            if (subPage != null && subPage.CanvasGroup != null)
            {
                subPage.CanvasGroup.interactable = shouldEnable;
            }
        }
    }
}
