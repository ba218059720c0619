/*
 * Shows the player's energy as value/max, together with a mm:ss countdown to the next recovery.
 * The display updates once every updatePeriod seconds of unscaled time. Awake arms the countdown
 * once the energy's library data is initialized, either at once or through its OnDataInitialized
 * event. All values are read from the resource's runtime clone, and nothing is shown while that
 * clone is missing.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using System;
using TMPro;
using R3;
using R3.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Debug = MoreMountains.Tools.MMDebug;

namespace TALNENIX.UI
{
    public class PlayerEnergyHUD : MonoBehaviour
    {
        public float updatePeriod = 1f;
        public AutoRecoveryResources playerEnergy;

        public Text energyText;
        public Text remainTimeToRecover;


        private TimeSpan _timeLeft;
        private float _remainTimeToUpdate;
        private float _timeSpanFromLastAdd;

        private void Awake()
        {
            if (!playerEnergy)
                return;
            if (playerEnergy.relatedLibraryObject.IsInitialized)
            {
                Initialization();
            }
            else
            {
                playerEnergy.relatedLibraryObject.OnDataInitialized += Initialization;
            }
        }

        private void Initialization()
        {
            _remainTimeToUpdate = updatePeriod;
        }

        private void Update()
        {
            // Unscaled time keeps the HUD ticking while the game's time scale is zero.
            _remainTimeToUpdate -= Time.unscaledDeltaTime;
            if (_remainTimeToUpdate < 0)
            {
                UpdateHUD();
                AutoRecovery();
                _remainTimeToUpdate = updatePeriod;
            }
        }

        private void AutoRecovery()
        {
            var clone = playerEnergy.runtimeClone as AutoRecoveryResources;
            if(clone == null)
            {
                return;
            }
            _timeLeft = clone.GetTimeLeft();
        }

        private void UpdateHUD()
        {
            var clone = playerEnergy.runtimeClone as AutoRecoveryResources;
            if (clone == null)
            {
                return;
            }
            _timeLeft = clone.GetTimeLeft();
            if (remainTimeToRecover != null)
            {
                // The countdown is hidden at full energy and also when no time is left. Otherwise
                // it shows mm:ss, so 125 seconds displays as 02:05.
                if (clone.value >= playerEnergy.maxAmount)
                {
                    remainTimeToRecover.enabled = false;
                }
                else if (_timeLeft.TotalSeconds > 0)
                {
                    remainTimeToRecover.text = _timeLeft.ToString(@"mm\:ss");
                    remainTimeToRecover.enabled = true;
                }
                else
                {
                    remainTimeToRecover.enabled = false;
                }
            }

            if (energyText)
            {
                energyText.text = $"{clone.value}/{playerEnergy.maxAmount}";
            }
        }
    }
}
