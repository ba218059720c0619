/*
 * Picks a default UI selection for the EventSystem. It runs when the component is enabled, and
 * again on each Deselected notification from EventSystemSelecterManager; each run may select the
 * first active, interactable entry of its Selectable list. While enabled, the component is
 * registered with the manager, and it unregisters on disable. Process acts only when three things
 * hold: the configured device and gamepad filters match the current input, the object is active,
 * and the manager does not report a higher-priority selecter.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Dradaria;
using Dradaria.Common;
using Dradaria.Common.Enum;
using Dradaria.Inputs;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TALNENIX.Manager;

namespace TALNENIX.UI
{
    [DisallowMultipleComponent]
    public class EventSystemDefaultSelecter : MonoBehaviour
    {
        /// <summary>
        /// A None value on either filter matches any current device or gamepad type, as checked in
        /// IsValid.
        /// </summary>
        [Tooltip("InputDeviceType 키보드 또는 게임패드")]
        public InputDeviceType InputDeviceType = InputDeviceType.None;
        [Tooltip("GamepadType 게임패드 타입 None 이면 신경 안씀")]
        public GamepadType GamepadType = GamepadType.None;
        
        /// <summary>
        /// When true, every Deselected notification from the manager schedules Process.
        /// </summary>
        [SerializeField]
        public bool IsOnNoneSelected = false;
        /// <summary>
        /// When true, enabling the component schedules Process once.
        /// </summary>
        [SerializeField]
        public bool IsOnEnabled = false;
        /// <summary>
        /// List order is the selection priority, because Process takes the first usable entry.
        /// </summary>
        [SerializeField]
        private List<Selectable> selecteableList = new List<Selectable>();
        
        private IDisposable _onDeselectSubscription;
        
        public List<Selectable> SelectableList => selecteableList;
        
        private void OnEnable()
        {
            EventSystemSelecterManager.Instance.Add.OnNext(this);
            CheckOnEnabled();
            
            // A fresh subscription is made on each enable. It is disposed in OnDisable so that a
            // disabled selecter stops reacting, and AddTo also ties it to the component's
            // lifetime.
            _onDeselectSubscription = EventSystemSelecterManager.Instance.Deselected
                .Subscribe(_ => CheckOnNoneSelected())
                .AddTo(this);
        }
        private void OnDisable()
        {
            EventSystemSelecterManager.Instance.Remove.OnNext(this);
            _onDeselectSubscription?.Dispose();
        }

        private void CheckOnEnabled()
        {
            if(IsOnEnabled == false)
            {
                return;
            }

            D.Log("EventSystemDefaultSelecter: CheckOnEnabled");
            // Process is deferred through UniTask to the Update player-loop timing instead of
            // being called inline from OnEnable.
            UniTask.DelayFrame(0, PlayerLoopTiming.Update)
                   .ContinueWith(() => Process())
                   .Forget();
        }
        private void CheckOnNoneSelected()
        {
            if(IsOnNoneSelected == false)
            {
                return;
            }
            
            UniTask.DelayFrame(0, PlayerLoopTiming.Update)
                   .ContinueWith(() => Process())
                   .Forget();
        }

        private bool IsValid()
        {
            InputDeviceType currentInputDeviceType = InputDeviceManager.Instance.CurrentInputDeviceType;
            GamepadType currentGamepadType = InputDeviceManager.Instance.CurrentGamepadType;

            // Each filter passes independently. For example, with GamepadType left at None, any
            // gamepad model passes as long as the device type matches.
            bool isValid = (InputDeviceType == InputDeviceType.None || currentInputDeviceType == InputDeviceType) &&
                       (GamepadType == GamepadType.None || currentGamepadType == GamepadType);
            if (!gameObject.activeInHierarchy || !gameObject.activeSelf)
            {
                isValid = false;
            }

            D.Log($"EventSystemDefaultSelecter: {gameObject.name} 의 유효성 검사 결과 : {isValid}");

            return isValid;
        }
        /// <summary>
        /// Uses the same null, active and interactable test as Process, but only reports whether a
        /// candidate exists and selects nothing.
        /// </summary>
        public bool HasValidSelectable()
        {
            foreach (var selectable in selecteableList)
            {
                if (selectable != null
                 && selectable.gameObject.activeInHierarchy
                 && selectable.interactable)
                {
                    return true;
                }
            }
            return false;
        }
        
        public void Process()
        {
            if(IsValid() == false)
            {
                return;
            }

            D.Log($"EventSystemDefaultSelecter: {gameObject.name} 에서 실행됨");

            // This is consulted only after IsValid passes, so an invalid selecter never asks the
            // manager about priority.
            if(EventSystemSelecterManager.Instance.HasHigherPriority(this))
            {
                D.Log($"EventSystemDefaultSelecter: 다른 오브젝트가  {gameObject.name} 보다 더 높은 우선순위를 가지고 있습니다.");

                return;
            }

            foreach (var selectable in selecteableList)
            {
                if(selectable == null)
                {
                    continue;
                }
                if(selectable.gameObject.activeInHierarchy
                   && selectable.interactable)
                {
                    // Selection goes through the manager rather than straight to the EventSystem.
                    // The break stops after the first usable entry, and if no entry qualifies the
                    // current selection is left unchanged.
                    EventSystemSelecterManager.Instance.Select(selectable.gameObject);

                    D.Log($"EventSystemDefaultSelecter: {gameObject.name} 에서 {selectable.gameObject.name} 을 선택함");

                    break;
                }
            }
        }
    }
}
