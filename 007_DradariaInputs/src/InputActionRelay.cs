/*
 * Relays an Input System action's values onto an input control found by path, so that other code
 * reading that control sees the relayed value. OnEnable checks the serialized reference and path,
 * finds the control, resolves the runtime action and subscribes handlers to performed and
 * canceled; OnDisable removes them. Performed values of type Vector2 or float are written to the
 * control, and cancel writes zero. A write first tries InputState.Change and, after an
 * ArgumentException, switches to queuing a StateEvent. Failed writes are counted, and at ten in a
 * row the component disables itself.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Layouts;
using UnityEngine.InputSystem.LowLevel;
using Dradaria;

namespace Dradaria.Inputs
{
    /// <summary>
    /// InputAction의 입력값을 지정된 경로의 InputControl로 중계하는 컴포넌트입니다.
    /// 
    /// 주요 기능:
    /// - Continuous type만 지원 (Vector2, float 타입)
    /// - 실시간 입력 중계
    /// - 비활성화 시 이벤트 구독 해제
    /// </summary>
    public class InputActionRelay : MonoBehaviour
    {
        /// <summary>
        /// The relay does not subscribe to this asset action directly; ResolveAction looks for the
        /// matching action inside a PlayerInput first.
        /// </summary>
        [SerializeField] private InputActionReference targetInput;
        /// <summary>
        /// Resolved once per enable through InputSystem.FindControl; the InputControl attribute
        /// gives the field a control picker in the inspector.
        /// </summary>
        [SerializeField, InputControl] private string targetInputPath;
        
        /// <summary>
        /// The action actually subscribed to, which can be a PlayerInput's instance rather than
        /// targetInput.action.
        /// </summary>
        private InputAction _runtimeAction;
        /// <summary>
        /// Kept in fields so CleanupRelay can unsubscribe the same delegate instances; a new lambda
        /// would not match and would remove nothing.
        /// </summary>
        private System.Action<InputAction.CallbackContext> _onPerformed;
        private System.Action<InputAction.CallbackContext> _onCanceled;
        private InputControl _targetControl;
        /// <summary>
        /// Set by the first ArgumentException and never cleared here, so it holds across later
        /// disables and enables.
        /// </summary>
        private bool _usesStateEvent;
        /// <summary>
        /// Unscaled time of the last accepted write; it starts at 0.
        /// </summary>
        private float _lastEventTime;
        /// <summary>
        /// Values arriving less than 1 ms after the previous one are dropped; a cancel's zero value
        /// always goes through, so a release right after a press does not leave the last value.
        /// </summary>
        private const float MIN_EVENT_INTERVAL = 0.001f; // 1ms 최소 간격
        /// <summary>
        /// Raised by any failed write and reset only after a successful InputState.Change.
        /// </summary>
        private int _consecutiveErrors = 0;
        private const int MAX_CONSECUTIVE_ERRORS = 10;

        #region Unity Lifecycle
        /// <summary>
        /// Each failed check sets enabled to false, which makes Unity run OnDisable; CleanupRelay
        /// then finds _runtimeAction null and skips unsubscribing.
        /// </summary>
        private void OnEnable()
        {
            // 초기 검증
            if (targetInput == null)
            {
                D.LogError("InputActionRelay: Target Input is missing.");
                enabled = false;
                return;
            }

            if (string.IsNullOrEmpty(targetInputPath))
            {
                D.LogError("InputActionRelay: Target Input Path is missing.");
                enabled = false;
                return;
            }

            // 타겟 컨트롤 찾기
            _targetControl = InputSystem.FindControl(targetInputPath);
            if (_targetControl == null)
            {
                D.LogError($"InputActionRelay: Could not find control at path '{targetInputPath}'.");
                enabled = false;
                return;
            }

            // 런타임 액션 가져오기
            _runtimeAction = ResolveAction(targetInput);
            if (_runtimeAction == null)
            {
                D.LogError("InputActionRelay: Could not resolve runtime action.");
                enabled = false;
                return;
            }

            // Subscriptions are made only after every check has passed.
            SetupRelay();
        }

        private void OnDisable()
        {
            // This must run before the fields are cleared, because CleanupRelay needs
            // _runtimeAction to unsubscribe.
            CleanupRelay();
            _runtimeAction = null;
            _targetControl = null;
        }
        #endregion

        #region Relay Setup
        private void SetupRelay()
        {
            // The action has to be enabled for performed and canceled to fire.
            _runtimeAction.Enable();
            
            _onPerformed = ctx => RelayValue(ctx);
            // The cancel handler ignores the context value and sends a zero that matches the
            // control's type.
            _onCanceled = ctx => SendDefaultValueToControl();
            
            _runtimeAction.performed += _onPerformed;
            _runtimeAction.canceled += _onCanceled;
        }

        /// <summary>
        /// The type comes from the action's context. A stick action yields Vector2 and a button or
        /// trigger read as float uses the float overload; any other type, such as int, is only
        /// logged.
        /// </summary>
        private void RelayValue(InputAction.CallbackContext ctx)
        {
            // Continuous 타입만 지원 (Vector2, float)
            if (ctx.valueType == typeof(Vector2))
            {
                var value = ctx.ReadValue<Vector2>();
                SendValueToControl(value);
            }
            else if (ctx.valueType == typeof(float))
            {
                var value = ctx.ReadValue<float>();
                SendValueToControl(value);
            }
            else
            {
                D.LogWarning($"InputActionRelay: Unsupported value type {ctx.valueType}");
            }
        }
        #endregion

        #region Value Transmission
        private void SendValueToControl(Vector2 value)
        {
            if (_targetControl == null) return;

            // 이벤트 중첩 방지를 위한 시간 체크
            var currentTime = Time.unscaledTime;
            // Time.unscaledTime stays the same within a frame, so a second performed callback in
            // the same frame gives a difference of 0 and is dropped. Across frames, 2.0000 then
            // 2.0005 gives 0.0005, which is below the limit and also dropped.
            if (currentTime - _lastEventTime < MIN_EVENT_INTERVAL)
            {
                return; // 너무 빈번한 이벤트 스킵
            }
            // The time is recorded before the write is attempted, so a failed write still blocks
            // values for the next millisecond.
            _lastEventTime = currentTime;

            try
            {
                if (_usesStateEvent)
                {
                    SendValueViaStateEvent(value);
                }
                else
                {
                    try
                    {
                        // This writes the value straight into the device's current state.
                        InputState.Change(_targetControl, value);
                        // 성공 시 오류 카운터 리셋
                        _consecutiveErrors = 0;
                    }
                    catch (System.ArgumentException)
                    {
                        // The same value is retried through the event queue; if that also throws,
                        // the outer catch counts the error.
                        D.LogWarning($"InputActionRelay: Control '{_targetControl.path}' requires StateEvent. Switching mode.");
                        _usesStateEvent = true;
                        SendValueViaStateEvent(value);
                    }
                }
            }
            catch (System.Exception ex)
            {
                _consecutiveErrors++;
                D.LogError($"InputActionRelay: Failed to send value to '{_targetControl.path}': {ex.Message}");
                
                // 연속 오류가 너무 많으면 컴포넌트 비활성화
                if (_consecutiveErrors >= MAX_CONSECUTIVE_ERRORS)
                {
                    D.LogError($"InputActionRelay: Too many consecutive errors ({_consecutiveErrors}). Disabling component.");
                    // Disabling runs OnDisable, which unsubscribes the handlers, so no further
                    // values arrive.
                    enabled = false;
                }
            }
        }

        /// <summary>
        /// This mirrors the Vector2 overload step for step, so any change to one belongs in both.
        /// </summary>
        private void SendValueToControl(float value)
        {
            if (_targetControl == null) return;

            // 이벤트 중첩 방지를 위한 시간 체크
            var currentTime = Time.unscaledTime;
            if (currentTime - _lastEventTime < MIN_EVENT_INTERVAL)
            {
                return; // 너무 빈번한 이벤트 스킵
            }
            _lastEventTime = currentTime;

            try
            {
                if (_usesStateEvent)
                {
                    SendValueViaStateEvent(value);
                }
                else
                {
                    try
                    {
                        InputState.Change(_targetControl, value);
                        // 성공 시 오류 카운터 리셋
                        _consecutiveErrors = 0;
                    }
                    catch (System.ArgumentException)
                    {
                        D.LogWarning($"InputActionRelay: Control '{_targetControl.path}' requires StateEvent. Switching mode.");
                        _usesStateEvent = true;
                        SendValueViaStateEvent(value);
                    }
                }
            }
            catch (System.Exception ex)
            {
                _consecutiveErrors++;
                D.LogError($"InputActionRelay: Failed to send value to '{_targetControl.path}': {ex.Message}");
                
                // 연속 오류가 너무 많으면 컴포넌트 비활성화
                if (_consecutiveErrors >= MAX_CONSECUTIVE_ERRORS)
                {
                    D.LogError($"InputActionRelay: Too many consecutive errors ({_consecutiveErrors}). Disabling component.");
                    enabled = false;
                }
            }
        }

        /// <summary>
        /// The zero is chosen by the control's value type, not the action's, and a control of any
        /// other type receives nothing.
        /// </summary>
        private void SendDefaultValueToControl()
        {
            if (_targetControl == null) return;
            // With float.MinValue, currentTime minus it is about 3.4e38, which is never below the
            // limit.
            _lastEventTime = float.MinValue; // 해제 값은 간격 제한 없이 전달

            // Continuous 타입만 지원
            if (_targetControl.valueType == typeof(Vector2))
            {
                SendValueToControl(Vector2.zero);
            }
            else if (_targetControl.valueType == typeof(float))
            {
                SendValueToControl(0f);
            }
        }

        private void SendValueViaStateEvent<TValue>(TValue value) where TValue : struct
        {
            InputEventPtr eventPointer;
            // StateEvent.From fills the event with the whole device's current state, so only the
            // target control's bytes differ after WriteValueIntoEvent; the buffer is disposed when
            // the method returns.
            using var buffer = StateEvent.From(_targetControl.device, out eventPointer);
            _targetControl.WriteValueIntoEvent(value, eventPointer);
            // A queued event takes effect at the next input update rather than immediately, unlike
            // InputState.Change.
            InputSystem.QueueEvent(eventPointer);
        }
        #endregion

        #region Helper Methods
        private bool IsBitfieldControl(InputControl control)
        {
            // DpadControl은 특별한 처리가 필요한 제어 타입
            return control is UnityEngine.InputSystem.Controls.DpadControl || 
                   control.GetType().Name.Contains("Dpad");
        }

        private void CleanupRelay()
        {
            // This is null when OnEnable stopped before resolving the action.
            if (_runtimeAction != null)
            {
                _runtimeAction.performed -= _onPerformed;
                _runtimeAction.canceled -= _onCanceled;
            }
            
            // 컴포넌트 비활성화 시에는 Enable/Disable 상태는 유지
        }
        #endregion

        #region Action Resolution
        /// <summary>
        /// The search runs in order: the PlayerInput held by InputDeviceManager, then every
        /// PlayerInput in PlayerInput.all, then the referenced asset action itself.
        /// </summary>
        private InputAction ResolveAction(InputActionReference refAction)
        {
            // A null result here makes OnEnable log an error and disable the component.
            if (refAction == null || refAction.action == null) return null;
            
            // 1. InputDeviceManager에 등록된 PlayerInput 우선 사용
            if (InputDeviceManager.Instance != null && InputDeviceManager.Instance.PlayerInput != null)
            {
                var playerInput = InputDeviceManager.Instance.PlayerInput;
                if (playerInput.actions != null)
                {
                    // The lookup goes by id first and falls back to the action name when no action
                    // carries that id.
                    var runtimeAction = playerInput.actions.FindAction(refAction.action.id);
                    if (runtimeAction == null) runtimeAction = playerInput.actions.FindAction(refAction.action.name);
                    if (runtimeAction != null) return runtimeAction;
                }
            }

            // 2. 씬의 모든 PlayerInput 탐색
            if (PlayerInput.all.Count > 0)
            {
                // The first PlayerInput whose actions contain a match wins, in the order of
                // PlayerInput.all.
                foreach (var player in PlayerInput.all)
                {
                    if (player.actions == null) continue;
                    var runtimeAction = player.actions.FindAction(refAction.action.id);
                    if (runtimeAction == null) runtimeAction = player.actions.FindAction(refAction.action.name);
                    if (runtimeAction != null) return runtimeAction;
                }
            }

            D.LogWarning($"InputActionRelay: Using asset reference for '{refAction.action.name}'. If using PlayerInput, this might not work as expected.");
            // The asset's own action is used when no PlayerInput holds a match.
            return refAction.action;
        }
        #endregion
    }

}
