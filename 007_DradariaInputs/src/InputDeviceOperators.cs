using System;
using System.Collections.Generic;
using System.Linq;
using Dradaria;
using Dradaria.Common.Enum;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Utilities;

namespace Dradaria.Inputs
{
    // 목적:
    // - "디바이스 타입 결정(DeviceDetection)",
    //   "우선순위/활성화 디바이스 관리(DeviceEnabler)"를 **각각의 독립 책임**으로 분리한 오퍼레이터 모음.
    // - 상태는 MonoBehaviour가 아니라 각 오퍼레이터 내부에서 관리.
    //
    // 의존:
    // - UnityEngine.InputSystem (PlayerInput/Devices)
    // - D 로거
    // - Dradaria.Inputs.IInputDeviceOperator

    #region Device Detection

    /// <summary>
    /// 현재 입력 디바이스를 감지하고 디바이스 타입/게임패드 타입 변경 이벤트를 발생시킵니다.
    /// </summary>
    public class DeviceDetectionOperator : IInputDeviceOperator
    {
        private PlayerInput _input;
        /// <summary>
        /// Starts as Keyboard with Xbox pad type until real devices are detected.
        /// </summary>
        private InputDeviceType _currentDeviceType = GetDefaultInputDeviceType();
        private GamepadType _currentGamepadType = GetDefaultGamepadType();

        /// <summary>모니터링 대상 PlayerInput (액션 트리거/갱신 시 참조)</summary>
        public PlayerInput Input
        {
            get => _input;
            set
            {
                // The guard keeps the same handler from being subscribed twice.
                if (_input == value) return;
                if (_input != null)
                    _input.onActionTriggered -= OnActionTriggered;

                _input = value;

                if (_input != null)
                    _input.onActionTriggered += OnActionTriggered;
            }
        }

        /// <summary>현재 입력 디바이스 타입 (Keyboard/Gamepad/Touch 등)</summary>
        public InputDeviceType CurrentDeviceType => _currentDeviceType;

        /// <summary>현재 게임패드 타입 (DualShock/Xbox/Switch 등)</summary>
        public GamepadType CurrentGamepadType => _currentGamepadType;

        /// <summary>디바이스 타입 또는 게임패드 타입이 변경될 때 발행됩니다.</summary>
        public event Action<InputDeviceType, GamepadType> DeviceChanged;

        /// <summary>
        /// Initialize already detects devices; the manager's DetectInitialDevice runs detection a
        /// second time on the same PlayerInput.
        /// </summary>
        public void Initialize(PlayerInput input, InputActionAsset inputActionAsset)
        {
            D.Log("DeviceDetectionOperator 초기화됨");
            // PlayerInput 인스턴스는 외부에서 주입
            Input = input;

            // 초기 디바이스 정보 갱신
            UpdateDeviceInfo(input);
        }

        public void Update()
        {
            // 폴링 비용을 줄이기 위해 Update에서 별도 작업 없음 (onActionTriggered 콜백 사용)
        }

        public void OnDeviceChanged(InputDeviceType deviceType, GamepadType gamepadType)
        {
            // Sets the state directly, skipping CommitDeviceState's change check, so DeviceChanged
            // is not raised again.
            _currentDeviceType = deviceType;
            _currentGamepadType = gamepadType;
            UpdateCursorState();
        }

        public void Dispose()
        {
            Input = null; // 이벤트 구독 해제
        }

        /// <summary>
        /// 현재 활성/연결된 디바이스에서 게임 입력 대상 디바이스를 선별하여 상태를 갱신합니다.
        /// gamepad 우선 -> 없으면 keyboard&mouse -> touch 순으로 판단.
        /// </summary>
        public void UpdateDeviceInfo(PlayerInput input = null)
        {
            D.Log("디바이스 정보 갱신 시작");

            // 인자가 들어오면 갈아끼우고, 없으면 기존 연결 유지
            if (input != null) Input = input;

            var deviceType = _currentDeviceType;
            var gamepadType = _currentGamepadType;

            // PlayerInput이 있으면 그 스킴에 맞는 디바이스만 평가
            var devices = Input?.devices ?? default;

            // PlayerInput이 없으면 전체 디바이스 기반으로 init
            if (devices.Count == 0)
            {
                // Also used when a PlayerInput exists but has no paired devices yet.
                devices = InputSystem.devices;
            }

            Gamepad foundGamepad = null;
            var hasKeyboard = false;
            var hasMouse = false;
            var hasTouch = false;

            // 우선순위 단순화: Gamepad > (KB & Mouse) > Touch
            // player input 관련 없이 거의 모든 게임패드 우선시
            for (int i = 0; i < devices.Count; i++)
            {
                var device = devices[i];

                // Any gamepad in the list wins immediately, and the loop stops at the first one,
                // so devices after it are never checked.
                if (device is Gamepad g)
                {
                    foundGamepad = g;
                    break;
                }
                else if (device is Keyboard)
                {
                    hasKeyboard = true;
                }
                else if (device is Mouse)
                {
                    hasMouse = true;
                }
                else if (device is Touchscreen)
                {
                    hasTouch = true;
                }
            }

            // 게임패드를 찾았다면 즉시 Gamepad 모드로 전환
            if (foundGamepad != null)
            {
                deviceType = InputDeviceType.Gamepad;

                // An unnamed gamepad keeps the previous pad type.
                if (!string.IsNullOrEmpty(foundGamepad.name))
                {
                    gamepadType = ResolveGamepadType(foundGamepad, logPadName: true);
                }
            }
            else
            {
                // 게임패드가 없으면 Keyboard&Mouse 우선
                if (hasKeyboard || hasMouse)
                {
                    deviceType = InputDeviceType.Keyboard;
                }
                else if (hasTouch)
                {
                    // Touch is chosen only when there is no gamepad, keyboard or mouse.
                    deviceType = InputDeviceType.Touch;
                }
                else
                {
                    // 안전 기본값
                    deviceType = GetDefaultInputDeviceType();
                    gamepadType = GetDefaultGamepadType();
                }
            }

            D.Log($"최종 디바이스 타입: {deviceType}, 최종 게임패드 타입: {gamepadType}");

            CommitDeviceState(deviceType, gamepadType);
        }

        // 사용자의 실제 입력이 발생할 때 마지막 조작자(Last Used)를 기준으로 디바이스 정보를 갱신합니다.
        private void OnActionTriggered(InputAction.CallbackContext context)
        {
            // Device type follows the device of whichever control last fired an action.
            var device = context.control?.device;
            if (device == null) return;

            var deviceType = InputDeviceType.None;
            // Keyboard or touch input keeps the last pad type, so switching back to a pad starts
            // with a known layout.
            var gamepadType = _currentGamepadType;

            if (device is Gamepad g)
            {
                deviceType = InputDeviceType.Gamepad;
                gamepadType = ResolveGamepadType(g, logPadName: false);
            }
            else if (device is Keyboard || device is Mouse)
            {
                deviceType = InputDeviceType.Keyboard;
            }
            else if (device is Touchscreen)
            {
                deviceType = InputDeviceType.Touch;
            }

            // Devices of other kinds leave the state unchanged.
            if (deviceType == InputDeviceType.None) return;

            CommitDeviceState(deviceType, gamepadType);
        }

        private void CommitDeviceState(InputDeviceType nextDeviceType, GamepadType nextGamepadType)
        {
            // Only a real change updates the cursor and raises DeviceChanged, so repeated input
            // from one device costs nothing.
            if (_currentDeviceType == nextDeviceType && _currentGamepadType == nextGamepadType)
                return; // 변경 없으면 아무 것도 하지 않음

            _currentDeviceType = nextDeviceType;
            _currentGamepadType = nextGamepadType;

            // 커서 상태 업데이트
            UpdateCursorState();

            D.Log($"InputDeviceType: {_currentDeviceType}, GamepadType: {_currentGamepadType}");

            // 변경 이벤트 발생: 오퍼레이터들은 이 이벤트를 통해 상태를 갱신/전달
            DeviceChanged?.Invoke(_currentDeviceType, _currentGamepadType);
        }

        /// <summary>
        /// Matches lower-cased substrings in priority order; a name matching nothing falls back to
        /// Xbox.
        /// </summary>
        private GamepadType ResolveGamepadType(Gamepad gamepad, bool logPadName)
        {
            var type = GetDefaultGamepadType();
            var padName = gamepad?.name;
            
            if (!string.IsNullOrEmpty(padName))
            {
                var padNameToLower = padName.ToLower();
                if (logPadName)
                {
                    D.Log("padName: " + padNameToLower);
                }

                // 이름으로 1차 식별
                if (padNameToLower.Contains("xbox") || padNameToLower.Contains("xinput") || 
                    padNameToLower.Contains("windows") || padNameToLower.Contains("steam"))
                {
                    type = GamepadType.Xbox;
                }
                else if (padNameToLower.Contains("nintendo"))
                {
                    type = GamepadType.Switch;
                }
                else if (padNameToLower.Contains("playstation") || padNameToLower.Contains("dualshock") || 
                         padNameToLower.Contains("dualsense"))
                {
                    type = GamepadType.Dualshock;
                }
            }
            
            return type;
        }

        private static InputDeviceType GetDefaultInputDeviceType()
        {
            return InputDeviceType.Keyboard;
        }

        private static GamepadType GetDefaultGamepadType()
        {
            return GamepadType.Xbox;
        }
        
        /// <summary>
        /// 디바이스 타입에 따라 커서 상태 업데이트
        /// </summary>
        private void UpdateCursorState()
        {
            // 키보드/터치 입력 시에만 커서 표시
            if (_currentDeviceType == InputDeviceType.Keyboard || 
                _currentDeviceType == InputDeviceType.Touch)
            {
                // 이미 해당 상태면 스킵
                if (!Cursor.visible || Cursor.lockState != CursorLockMode.None)
                {
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                }
            }
            // 게임패드 입력 시에만 커서 숨김 및 잠금
            else
            {
                // 이미 해당 상태면 스킵
                if (Cursor.visible || Cursor.lockState != CursorLockMode.Locked)
                {
                    Cursor.visible = false;
                    Cursor.lockState = CursorLockMode.Locked;
                }
            }
        }
    }

    #endregion

    #region Device Enabler

    /// <summary>
    /// 입력 디바이스 활성화를 요청하는 시스템에 대한 우선순위 스택을 관리합니다.
    /// 활성화 상태 변경에 따른 이벤트(OnEnablerAdded/Removed)를 통해 피드백을 제공합니다.
    /// </summary>
    public class DeviceEnablerOperator : IInputDeviceOperator
    {
        // 등록된 Enabler 목록. 관리가 단순해지고 우선순위 조회가 용이함.
        private readonly List<IInputDeviceEnabler> _enablers = new List<IInputDeviceEnabler>();
        /// <summary>
        /// Stored, never read.
        /// </summary>
        private PlayerInput _input;

        /// <summary>연결된 PlayerInput</summary>
        public PlayerInput Input
        {
            set => _input = value;
        }

        /// <summary>등록된 Enabler의 수</summary>
        public int EnablerCount => _enablers.Count;

        /// <summary>활성화 상태에 변화가 생길 때 발행되는 이벤트.</summary>
        public event Action OnEnablerAdded;
        public event Action OnEnablerRemoved;

        public void Initialize(PlayerInput input, InputActionAsset inputActionAsset)
        {
            Input = input;
            // Clearing here drops enablers registered before Initialize.
            _enablers.Clear();
            D.Log("DeviceEnablerOperator 초기화됨");
        }

        public void Update()
        {
        }

        public void OnDeviceChanged(InputDeviceType deviceType, GamepadType gamepadType)
        {
        }

        public void Dispose()
        {
            _enablers?.Clear();
        }

        /// <summary>
        /// Enabler를 시스템에 추가하며 관련 이벤트를 발생시킵니다.
        /// </summary>
        public void AddEnabler(IInputDeviceEnabler enabler)
        {
            // Duplicates are ignored, so adding the same enabler twice fires no second event and
            // keeps its first position.
            if (!_enablers.Contains(enabler))
            {
                _enablers.Add(enabler);
                OnEnablerAdded?.Invoke();
                D.Log($"InputDeviceEnabler 추가됨: {enabler.Name}");
            }
        }

        /// <summary>
        /// Enabler를 시스템에 삭제하며 관련 이벤트를 발생시킵니다.
        /// </summary>
        public void RemoveEnabler(IInputDeviceEnabler enabler)
        {
            // Removing an enabler that was never added does nothing and raises no event.
            if (_enablers.Contains(enabler))
            {
                _enablers.Remove(enabler);
                OnEnablerRemoved?.Invoke();
                D.Log($"InputDeviceEnabler 제거됨: {enabler.Name}");
            }
        }

        /// <summary>
        /// 현재 주어진 enabler보다 나중(더 높은 우선순위)에 추가된 
        /// 활성화된 enabler가 있는지 확인합니다.
        /// </summary>
        /// <param name="currentEnabler">확인할 기준 enabler</param>
        /// <returns>더 높은 우선순위의 활성화된 enabler가 있으면 true</returns>
        public bool HasHigherPriorityEnabler(IInputDeviceEnabler currentEnabler)
        {
            // An inactive or unregistered enabler is never reported as outranked.
            if (currentEnabler == null || !currentEnabler.IsActive)
                return false;
                
            int currentIndex = _enablers.IndexOf(currentEnabler);
            if (currentIndex == -1)
                return false;
                
            // 더 나중에 추가된(높은 인덱스) enabler 중 활성화된 것이 있는지 확인
            for (int i = currentIndex + 1; i < _enablers.Count; i++)
            {
                var enabler = _enablers[i];
                // The identity check covers a possible repeat of the same instance later in the
                // list.
                if (enabler != null && enabler.IsActive && enabler != currentEnabler)
                {
                    return true;
                }
            }
            
            return false;
        }
    }

    #endregion
}
