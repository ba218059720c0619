/*
 * Shows one building work's icon, its remaining and max amount, a progress bar and a completion
 * outline. UpdateHUD stores the work and then calls UpdateProgress and UpdateOutline, which read
 * it, so those two helpers rely on UpdateHUD having set a non-null work first.
 */
using System;
using TALNENIX.Model;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class BuildingWorkProgressHUD : MonoBehaviour
    {
        public Image icon;
        public TextMeshProUGUI amountText;
        public MMProgressBar progressBar;
        public GameObject outlineGo;

        private int _remainAmount;
        private BuildingWork _work;
        private IDisposable _disposable;

        public void UpdateHUD(BuildingWork work, int amount, int maxAmount)
        {
            _work = work;
            // A null work hides the HUD and returns early, so the helpers below never see null.
            gameObject.SetActive(_work != null);
            if (_work == null)
                return;

            if (icon)
            {
                icon.sprite = _work.GetInitialDataObject().icon;
            }

            if (amountText)
            {
                _remainAmount = amount;
                amountText.text = $"{_remainAmount.ToString()}/{maxAmount}";
            }

            UpdateProgress();
            UpdateOutline();
        }

        private void UpdateProgress()
        {
            if (progressBar)
            {
                // A finished work fills the bar to 1 whatever Progress it reports.
                if (_work.IsDone)
                    progressBar.UpdateBar01(1.0f);
                else
                    progressBar.UpdateBar01(_work.Progress);
            }
        }

        // 진행상황에 따라 강조표시
        private void UpdateOutline()
        {
            if (outlineGo == null)
                return;

            outlineGo.SetActive(_work.IsDone);
        }
    }
}
