/*
 * Shows or hides a list of GameObjects by the current input device, rechecking when the component
 * is enabled, when InputDeviceManager reports a device change and when a localization event fires.
 * Each handler only forwards to UpdateActiveState, so the visibility rule lives in one place.
 * Subscriptions are added in OnEnable and removed in OnDisable, so a disabled component receives
 * neither event.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using Dradaria;
using Dradaria.Common.Enum;
using Dradaria.Inputs;
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.UI
{
    public class ActiveOnPlayStation : MonoBehaviour
    {
        [SerializeField] private List<GameObject> targets = new List<GameObject>();

        [SerializeField] private bool _activeOnPS4 = true;
        [SerializeField] private bool _activeOnPS5 = true;

        void OnEnable()
        {
            InputDeviceManager.InputDeviceChanged += OnInputDeviceChanged;

            LocalizationEvent.Register(OnLocalizationChanged);

            UpdateActiveState();
        }

        void OnDisable()
        {
            InputDeviceManager.InputDeviceChanged -= OnInputDeviceChanged;

            LocalizationEvent.Unregister(OnLocalizationChanged);
        }

        private void OnInputDeviceChanged(InputDeviceType deviceType, GamepadType gamepadType)
        {
            UpdateActiveState();
        }

        private void OnLocalizationChanged()
        {
            UpdateActiveState();
        }

        private void UpdateActiveState()
        {
            // The pad type cannot tell a PS4 from a PS5, so either flag shows the targets on a
            // PlayStation pad.
            bool show = _activeOnPS4 || _activeOnPS5;

            bool isPlayStation = false;
            bool isPS4 = false;

            // With no InputDeviceManager instance both checks stay false, so the targets are
            // hidden.
            if (Singleton<InputDeviceManager>.Instance != null)
            {               
                isPlayStation = Singleton<InputDeviceManager>.Instance.CurrentInputDeviceType == InputDeviceType.Playstation;
                isPS4 = Singleton<InputDeviceManager>.Instance.CurrentGamepadType == GamepadType.PS4;
            }

            // Targets show only when at least one flag is set, the device type is Playstation and
            // the gamepad type is PS4; a PlayStation device with any other gamepad type hides
            // them.
            show = show && isPlayStation && isPS4;

            foreach (var target in targets)
            {
                // Null entries are skipped, and only objects whose state differs are toggled.
                if (target != null && target.activeSelf != show)
                {
                    target.SetActive(show);
                }
            }
        }
    }
}
