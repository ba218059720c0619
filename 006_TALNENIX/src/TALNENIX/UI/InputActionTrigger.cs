/*
 * Runs UnityEvents and an optional sound when an Input System action fires, subject to filters.
 * While enabled, it listens to the action's performed callback and is registered with
 * InputActionTriggerManager. Each fire must pass Validate and a press check, and then either
 * performs once or, with isPressRepeat, repeats while the input is held. Validate covers being
 * active, CanvasGroup interactability, device and gamepad match, the manager-based ignore rules,
 * game pause, and optionally being the selected object. Performing is deferred one frame and
 * guarded by isPerforming. As a select and deselect handler, the component also raises
 * OnHighlighted and OnUnhighlighted when the EventSystem selection changes.
 */
using System.Collections;
using System.Collections.Generic;
using TALNENIX.Manager;
using Cysharp.Threading.Tasks;
using Dradaria;
using Dradaria.Common.Enum;
using Dradaria.Extensions;
using Dradaria.Inputs;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using GameManager = MoreMountains.TopDownEngine.GameManager;

namespace TALNENIX.UI
{
    using MNMCoroutine = Dradaria.MNMCoroutine;

    public class InputActionTrigger : InputBaseActionTrigger, ISelectHandler, IDeselectHandler
    {
        /// <summary>
        /// A reusable buffer that IsInteractable fills with GetComponents, so no new list is
        /// allocated on each check.
        /// </summary>
        private readonly List<CanvasGroup> m_CanvasGroupCache = new List<CanvasGroup>();
        /// <summary>
        /// True from an accepted InputPerform call until its deferred invocation finishes; any
        /// InputPerform call in that window is dropped.
        /// </summary>
        private bool isPerforming = false;
        /// <summary>
        /// The one repeat loop that may be running; each new accepted press stops it and replaces
        /// it.
        /// </summary>
        private MNMCoroutine pressRepeatCoroutine;

        public InputDeviceType InputDeviceType => inputDeviceType;
        public GamepadType GamepadType => gamepadType;
        public InputActionReference InputAction => inputAction;
    
        [SerializeField]
        private InputDeviceType inputDeviceType = InputDeviceType.None;
        [SerializeField]
        private GamepadType gamepadType = GamepadType.None;

        [SerializeField]
        private InputActionReference inputAction;

        /// <summary>
        /// When true, Validate also requires this object to be EventSystem.current's selected
        /// object.
        /// </summary>
        public bool WhenOnlyHighlighted = false;
        public bool IsIgnoredByOtherTrigger = false;
        public bool IsIgnoredBySameInputActionInHierarchy = false;
        public bool IsIgnoredWhenGamePaused = false;
    
        [Tooltip("Press 입력 반복 여부")]
        public bool isPressRepeat = false;
        [Tooltip("Hold 입력 반복 간격")]
        public float PressRepeatInterval = 0.1f;

        public UnityEngine.Events.UnityEvent OnPerformed;
        public UnityEngine.Events.UnityEvent<InputAction.CallbackContext> OnPerformedWithContext;

        public UnityEngine.Events.UnityEvent OnHighlighted;
        public UnityEngine.Events.UnityEvent OnUnhighlighted;
        
        [Tooltip("Perform 시 재생할 사운드 클립")]
        public AudioClip performSoundClip;
        [Tooltip("사운드 볼륨 (0.0 ~ 1.0)")]
        public float volume = 1.0f;
        [Tooltip("사운드 피치 (0.1 ~ 3.0)")]
        public float pitch = 1.0f;
        [Tooltip("3D 사운드 여부")]
        public bool is3D = false;
        [Tooltip("사운드 재생 위치 (null이면 현재 오브젝트 위치)")]
        public Transform soundPosition = null;
        [Tooltip("사운드 재생 옵션")]
        public MMSoundManager.MMSoundManagerTracks track = MMSoundManager.MMSoundManagerTracks.UI;

        protected virtual void OnEnable()
        {
            if (inputAction != null)
            {
                inputAction.action.performed += OnInputPerformed;
            }

            // Cleared on every enable and disable so that the flag does not carry over into the
            // next enabled period.
            isPerforming = false;

            // Registers this trigger with InputActionTriggerManager while enabled; OnDisable
            // removes it again.
            InputActionTriggerManager.Instance.Add.OnNext(this);
        }

        protected virtual void OnDisable()
        {
            if (inputAction != null)
            {
                inputAction.action.performed -= OnInputPerformed;
            }

            isPerforming = false;

            InputActionTriggerManager.Instance.Remove.OnNext(this);
        }

        protected virtual void OnInputPerformed(InputAction.CallbackContext context)
        {
            // The press check drops callbacks where no bound control exceeds magnitude 0.5. For
            // example, a stick pushed to 0.3 does nothing.
            if (Validate() == false
             || null == OnPerformed || null == OnPerformedWithContext
             || IsPressed() == false)
            {
                return;
            }

            if (isPressRepeat)
            {
                // Stopping the previous loop first means a new press restarts repetition instead
                // of running two loops side by side.
                pressRepeatCoroutine?.Stop();

                pressRepeatCoroutine = PressRepeatCoroutine(context).ToCoroutine(this);
                pressRepeatCoroutine.Start();

                return;
            }
            
            InputPerform(context);
        }

        public override void InputPerform()
        {
            // Entry point for callers without an input event; a default CallbackContext is passed
            // on to OnPerformedWithContext.
            InputPerform(new InputAction.CallbackContext());
        }
        public void InputPerform(InputAction.CallbackContext context)
        {
            if (Validate() == false)
            {
                return;
            }

            if (isPerforming)
            {
                return;
            }

            isPerforming = true;
            
            // Waits one Update frame before invoking OnPerformed, then OnPerformedWithContext with
            // the same context, then the sound, and finally clears isPerforming.
            UniTask.DelayFrame(1, PlayerLoopTiming.Update)
                .ContinueWith(() =>
                {
                    D.Log($"{(inputAction != null ? inputAction.action?.name : name)} OnInputPerformed");

                    OnPerformed?.Invoke();
                    OnPerformedWithContext?.Invoke(context);
                    
                    // 사운드 재생
                    PlaySound(performSoundClip);
                    
                    isPerforming = false;
                }).ToCoroutine();
        }

        protected bool IsPressed()
        {
            foreach (var control in inputAction.action.controls)
            {
                if (IsPressed(control))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A control counts as pressed above magnitude 0.5; a null control never counts.
        /// </summary>
        protected bool IsPressed(InputControl control)
            => control !=null && control.EvaluateMagnitude() > 0.5f;
        
        private IEnumerator PressRepeatCoroutine(InputAction.CallbackContext context)
        {
            // The first perform happens immediately, and the loop ends as soon as the input is
            // released or Validate fails. For example, holding for 0.35 s with an interval of 0.1
            // performs at about 0, 0.1, 0.2 and 0.3 s, four times in all.
            while (Validate() && IsPressed())
            {
                InputPerform(context);
                yield return new WaitForSecondsRealtime(PressRepeatInterval);
            }
        }
        
        private void PlaySound(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            
            // Location is set only for 3D sounds; otherwise the default options' location is kept.
            var options = MMSoundManagerPlayOptions.Default;
            options.Volume = volume;
            options.Pitch = pitch;
            options.MmSoundManagerTrack = track;
            
            // 3D 사운드 설정
            if (is3D)
            {
                if (soundPosition != null)
                {
                    options.Location = soundPosition.position;
                }
                else
                {
                    options.Location = transform.position;
                }
            }
            
            MMSoundManagerSoundPlayEvent.Trigger(clip, options);
        }

        /// <summary>
        /// 재생할 사운드 클립 변경
        /// </summary>
        /// <param name="newClip">새로운 사운드 클립</param>
        public void SetPerformSoundClip(AudioClip newClip)
        {
            performSoundClip = newClip;
        }
        
        /// <summary>
        /// 사운드 볼륨 변경
        /// </summary>
        /// <param name="newVolume">새로운 볼륨 (0.0 ~ 1.0)</param>
        public void SetVolume(float newVolume)
        {
            // Out-of-range values are clamped: SetVolume(1.5) stores 1.
            volume = Mathf.Clamp01(newVolume);
        }
        
        /// <summary>
        /// 사운드 피치 변경
        /// </summary>
        /// <param name="newPitch">새로운 피치 (0.1 ~ 3.0)</param>
        public void SetPitch(float newPitch)
        {
            // For example, SetPitch(5) stores 3 and SetPitch(0) stores 0.1.
            pitch = Mathf.Clamp(newPitch, 0.1f, 3.0f);
        }

        /// <summary>
        /// The inactive and non-interactable cases return at once. The remaining rules each only
        /// clear isValid, so any single failing rule makes the result false.
        /// </summary>
        protected bool Validate(bool checkHighlighted = true)
        {
            if (gameObject.activeInHierarchy == false)
            {
                return false;
            }

            if (IsInteractable() == false)
            {
                return false;
            }

            var currentInputDeviceType = InputDeviceManager.Instance.CurrentInputDeviceType;
            var currentGamepadType = InputDeviceManager.Instance.CurrentGamepadType;

            bool isValid =
                (inputDeviceType == InputDeviceType.None || currentInputDeviceType == inputDeviceType) &&
                (gamepadType == GamepadType.None || currentGamepadType == gamepadType);

            if (IsIgnoredByOtherTrigger && InputActionTriggerManager.Instance.HasOther(this))
            {
                isValid = false;
            }
            
            if (IsIgnoredBySameInputActionInHierarchy && InputActionTriggerManager.Instance.HasHigherPriorityWithSameInput(this))
            {
                isValid = false;
            }
            
            if (IsIgnoredWhenGamePaused
              && GameManager.Instance != null
              && GameManager.Instance.Paused)
            {
                isValid = false;
            }             
            
            if (checkHighlighted && WhenOnlyHighlighted && !IsSelectedGameObject())
            {
                isValid = false;
            }
            

            return isValid;
        }

        protected bool IsInteractable()
        {
            // Walks from this transform up to the root. The first enabled CanvasGroup that is not
            // interactable blocks the trigger, and a group with ignoreParentGroups ends the walk
            // as interactable.
            for (var t = transform; t != null; t = t.parent)
            {
                t.GetComponents(m_CanvasGroupCache);

                for (var i = 0; i < m_CanvasGroupCache.Count; i++)
                {
                    if (m_CanvasGroupCache[i].enabled && !m_CanvasGroupCache[i].interactable)
                    {
                        return false;
                    }

                    if (m_CanvasGroupCache[i].ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            
            return true;
        }
        
        protected bool IsSelectedGameObject()
        {
            var currentEventSystem = EventSystem.current;
            
            return currentEventSystem != null && currentEventSystem.currentSelectedGameObject == gameObject;
        }
        
        public void OnSelect(BaseEventData eventData)
        {
            // Passes checkHighlighted as false, so WhenOnlyHighlighted does not suppress the
            // highlight events; every other filter still applies.
            if (Validate(checkHighlighted: false) == false)
            {
                return;
            }
            
            D.Log($"{gameObject.name} OnHighlighted (Selected)");

            OnHighlighted?.Invoke();
        }

        public void OnDeselect(BaseEventData eventData)
        {
            if (Validate(checkHighlighted: false) == false)
            {
                return;
            }

            D.Log($"{gameObject.name} OnUnhighlighted (Deselected)");

            OnUnhighlighted?.Invoke();
        }
        
        
    }
}
