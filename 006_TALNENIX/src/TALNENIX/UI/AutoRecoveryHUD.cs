/*
 * Displays a recovering resource as formatted counter text plus a countdown to the next recovery.
 * Start draws once, then waits for the resource's library to finish loading before Ready
 * subscribes Draw to value changes on the runtime clone. After that, Update redraws once per
 * UpdatePeriod of unscaled time, so the countdown keeps refreshing while the game is paused or
 * slowed. OnDestroy removes the Draw handler that Ready added.
 */
using System;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using Welnoria.Techtree;
using JetBrains.Annotations;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI {
    public class AutoRecoveryHUD : MonoBehaviour
    {
        public AutoRecoveryResources TargetCounter;
        /// <summary>
        /// Seconds of real time between periodic redraws.
        /// </summary>
        public float UpdatePeriod = 1f;
        /// <summary>
        /// Localization key whose text is a format string that receives the current value as {0}
        /// and the maximum as {1}.
        /// </summary>
        public string CounterFormatTextKey;

        public Text CounterText;
        public Image CounterIconImage;
        
        public Text RemainTimeToRecoverText;
        public bool HideWhenFull = true;
        
        private TimeSpan _timeLeft;
        /// <summary>
        /// Starts at 0, so the first Update already drops below zero and redraws at once.
        /// </summary>
        private float _remainTimeToUpdate = 0;
        private float _timeSpanFromLastAdd = 0f;

        private void Start() {
            if (TargetCounter == null || TargetCounter.relatedLibraryObject == null)
                return;
        
            Draw();
        
            // If the library loads later, Ready runs from its OnDataInitialized event instead of
            // being called here.
            if (TargetCounter.relatedLibraryObject.IsInitialized) {
                Ready();
            } else {
                TargetCounter.relatedLibraryObject.OnDataInitialized += Ready;
            }
        }
    
        private void Ready() {
            // The as cast yields null when the clone is not a TechtreeResources, and then no
            // handler is added.
            var runtimeClone = (TargetCounter.runtimeClone as TechtreeResources);
            if (runtimeClone) {
                runtimeClone.OnValueChanged += Draw;
            }
            _remainTimeToUpdate = UpdatePeriod;
        }
        
        private void Update() {
            // Unscaled time keeps the countdown refreshing even when Time.timeScale is 0.
            _remainTimeToUpdate -= Time.unscaledDeltaTime;
            if (_remainTimeToUpdate < 0) {
                Draw();
                AutoRecovery();
                _remainTimeToUpdate = UpdatePeriod;
            }
        }
        
        private void AutoRecovery() {
            // Get Global remain time
            var runtimeClone = (TargetCounter.runtimeClone as AutoRecoveryResources);
            if (runtimeClone == null)
                return;

            _timeLeft = runtimeClone.GetTimeLeft();
            var timeLeftTotalSeconds = _timeLeft.TotalSeconds;
        }

        /// <summary>
        /// The int parameter matches the OnValueChanged signature so that Draw can serve as the
        /// handler. The value passed in is ignored, and the counter is read again from the runtime
        /// clone.
        /// </summary>
        private void Draw(int num = 0) {
            if (!TargetCounter)
                return;
            
            var runtimeCounter = (TargetCounter.runtimeClone as AutoRecoveryResources);
            if (runtimeCounter == null)
                return;
            
            if (CounterText) {
                var localizedText = MMPersistentSingleton<TALNENIXLocalizationManager>.Instance.GetLocalizedText(this.CounterFormatTextKey);
                var counterText = "";
                // If formatting with the runtime value and the maximum throws, a second attempt
                // passes only the asset's own value.
                try {
                    counterText = string.Format(localizedText, runtimeCounter.value, TargetCounter.maxAmount);
                } catch (Exception) {
                    counterText = string.Format(localizedText, TargetCounter.value);
                }
                
                CounterText.text = counterText;
            }

            if (CounterIconImage) {
                CounterIconImage.sprite = TargetCounter.icon;
            }
            
            UpdateRemainTime();
        }

        private void UpdateRemainTime()
        {
            var runtimeCounter = (TargetCounter.runtimeClone as AutoRecoveryResources);
            if (RemainTimeToRecoverText) {
                var timeLeft = runtimeCounter.GetTimeLeft();
                // TimeSpan custom formats need escaped colons; for example, 90 seconds shows as
                // 00:01:30.
                RemainTimeToRecoverText.text = timeLeft.ToString("hh\\:mm\\:ss");
                // At or above the maximum nothing is recovering, so the countdown is hidden
                // whatever HideWhenFull says.
                if (runtimeCounter.value >= TargetCounter.maxAmount) {
                    RemainTimeToRecoverText.enabled = false;
                } else {
                    // Below the maximum with the timer at zero, hiding depends on HideWhenFull;
                    // when it is false, the text keeps whatever enabled state it already had.
                    if (timeLeft.TotalSeconds <= 0) {
                        if (HideWhenFull) {
                            RemainTimeToRecoverText.enabled = false;
                        }
                    } else {
                        RemainTimeToRecoverText.enabled = true;
                    }
                }
            }
        }

         private void OnDestroy() {
            if (!TargetCounter)
                return;
        
            var runtimeClone = (TargetCounter.runtimeClone as AutoRecoveryResources);
            if (runtimeClone) {
                runtimeClone.OnValueChanged -= Draw;
            }
        }
    }
}
