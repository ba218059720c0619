/*
 * Runs a timed enhance button. InstanceEnhanceButtonActiveEvent.Trigger passes a time limit, and
 * the button, listening from Awake to OnDestroy, turns itself on and runs a coroutine that counts
 * down on a label tinted by a gradient, then turns itself off. Clicking pauses the game, stops the
 * countdown and opens a confirm popup. Confirming runs InstanceEnhanceManager.PlayInstanceEnhance,
 * and cancelling unpauses.
 */
using System.Collections;
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria.Localization;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public struct InstanceEnhanceButtonActiveEvent
    {
        public delegate void Delegate(float timeLimit);
        private static event Delegate OnEvent;
        
        /// <summary>
        /// Drops all subscribers when runtime subsystems register at play start, so no callback
        /// from an earlier play session stays attached.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void RuntimeInitialization() { OnEvent = null; }
        
        public static void Register(Delegate callback) { 
            OnEvent += callback; 
        }
        
        public static void Unregister(Delegate callback) { 
            OnEvent -= callback;
        }
        
        public static void Trigger(float timeLimit) { OnEvent?.Invoke(timeLimit); }
    }
    
    public class InstanceEnhanceButton : MonoBehaviour
    {
        public Button EnhanceButton;
        public Image EnhanceButtonImage;
        public UnityEngine.UI.Text RemainCounter;
        public Outline Outline;
        public Gradient CounterColors;
        
        public UILocalization instanceEnhanceTitle;
        public UILocalization instanceEnhanceDesc;
        
        /// <summary>
        /// Countdown length in seconds and the time counted so far; Progress is their ratio.
        /// </summary>
        private float _timeLimit;
        private float _timeLapsed;
        
        private Coroutine _coroutine;

        public float Progress
        {
            get
            {
                // A zero or negative limit gives 0 instead of dividing.
                if (_timeLimit <= 0)
                {
                    return 0f;
                }
                return _timeLapsed / _timeLimit;
            }
        }
        
        private void Awake()
        {
            SetButtonEnable(false);
            InstanceEnhanceButtonActiveEvent.Register(OnEnhanceButtonActive);
        }
        
        private void OnEnhanceButtonActive(float timeLimit)
        {
            _timeLimit = timeLimit;
            _timeLapsed = 0f;
            SetButtonEnable(true);
            // A new trigger restarts the timer from zero, and stopping the old coroutine keeps
            // only one countdown running.
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }
            _coroutine = StartCoroutine(DelayDisableButton());
        }
        
        private IEnumerator DelayDisableButton()
        {
            while (Progress < 1)
            {
                // The label shows time left from this frame's progress before the elapsed time
                // grows. With a 10 second limit and 2.6 seconds elapsed, progress is 0.26 and 7.4
                // seconds prints as 7 in F0 format.
                UpdateCounter(_timeLimit * (1 - Progress), Progress);
                _timeLapsed += Time.deltaTime;
                yield return null;
            }
            // Once progress reaches 1, the label shows 0 in the gradient's end color and the
            // button turns off.
            UpdateCounter(0f, 1f);
            SetButtonEnable(false);
        }
        
        private void UpdateCounter(float timeLeft, float progress)
        {
            if (RemainCounter)
            {
                RemainCounter.text = timeLeft.ToString("F0");
                // The outline takes the same gradient color, but only when a counter label exists.
                var c = CounterColors.Evaluate(progress);
                RemainCounter.color = c;
                if (Outline)
                {
                    Outline.effectColor = c;
                }
            }
        }
        
        private void SetButtonEnable(bool enable)
        {
            if (EnhanceButton)
            {
                EnhanceButton.interactable = enable;
            }
            if (EnhanceButtonImage)
            {
                EnhanceButtonImage.enabled = enable;
            }
            if (RemainCounter)
            {
                RemainCounter.enabled = enable;
            }
        }

        private void ShowWatchingAdsPopup()
        {
            var popup = PopupManager.GetPopup(PopupType.WatchingAdsPopup);

            // Title and description text are looked up by the initialGuid values of the two
            // UILocalization assets.
            popup.GetComponent<CommonConfirmPopup>().SetUp(TALNENIXLocalizationManager.Instance.GetLocalizedText(instanceEnhanceTitle.initialGuid), 
                TALNENIXLocalizationManager.Instance.GetLocalizedText(instanceEnhanceDesc.initialGuid), "", "", onConfirm: () =>
                {
                    popup.Close();
                    InstanceEnhanceManager.Instance.PlayInstanceEnhance();
                }, onCancel: () =>
                {
                    popup.Close();
                    GameManager.Instance.UnPause();
                }, isOnlyConfirm:false);

            popup.Open();
        }

        public void OnClickEnhanceButton()
        {
            // The game stays paused until a popup choice is made; only the cancel path unpauses
            // here.
            GameManager.Instance.Pause(PauseMethods.PauseMenu, true);
            ShowWatchingAdsPopup();
            
            SetButtonEnable(false);
            StopCoroutine(_coroutine);
        }
        
        private void OnDestroy()
        {
            InstanceEnhanceButtonActiveEvent.Unregister(OnEnhanceButtonActive);
        }
    }
    
}
