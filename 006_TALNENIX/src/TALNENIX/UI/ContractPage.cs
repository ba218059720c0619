/*
 * Contract page: shows its inventory subpage after the base show logic and hides it after the base
 * close logic.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class ContractPage : BasePage
    {
        [SerializeField] private ContractInventorySubPage subPage;
        
        public override PageType Type => PageType.ContractPage;

        protected override void OnShow()
        {
            base.OnShow();
            subPage.Show();
        }

        protected override void OnClose()
        {
            base.OnClose();
            // The subpage is hidden only after base.OnClose has already saved and tried to
            // unpause.
            subPage.Hide();
        }
    }
}
