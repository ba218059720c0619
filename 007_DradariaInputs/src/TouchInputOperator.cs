/*
 * Turns EnhancedTouch input into drag-style values for listeners. OnDeviceChanged enables touch
 * support when the device type is Touch and disables it for any other type. While support is
 * enabled, each Update walks the active touches and dispatches them by phase. A Began touch
 * records the start position; Moved or Stationary touches report the offset from that start, its
 * normalized form and a clamped magnitude; Ended or Canceled touches zero those values. All
 * fingers share one start position and one dragging flag.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.EnhancedTouch;
using Dradaria.Common.Enum;

namespace Dradaria.Inputs
{
    public class TouchInputOperator : IInputDeviceOperator
    {
        #region 터치 입력 이벤트
        /// <summary>
        /// Each event passes the finger index first; OnTouchValueChanged carries the raw
        /// screen-space offset from the start position.
        /// </summary>
        public event Action<int, Vector2> OnTouchValueChanged;
        public event Action<int, Vector2> OnTouchNormalizedValueChanged;
        public event Action<int, float> OnTouchMagnitudeChanged;
        public event Action<int> OnTouchStarted;
        public event Action<int> OnTouchEnded; // 터치 종료 시 호출
        /// <summary>
        /// Unlike the events above, these two are plain delegate fields, and Dispose leaves them
        /// assigned.
        /// </summary>
        public Action OnTouchInputEnabled;
        public Action OnTouchInputDisabled;
        #endregion

        #region 프로퍼티

        private PlayerInput _input;
        public PlayerInput Input
        {
            set => _input = value;
        }

        /// <summary>
        /// Backed by the isEnabled flag that EnableTouchSupport and DisableTouchSupport set, not by
        /// any action's enabled state.
        /// </summary>
        public bool IsTouchActive => isEnabled; // InputActions.Touch.enabled 대신 자체 상태 추적
        
        /// <summary>
        /// 현재 터치 상태에 따른 최근 터치 위치를 추적합니다.
        /// </summary>
        public Vector2 CurrentTouchPosition { get; private set; }
        public Vector2 NormalizedTouchValue { get; private set; }
        public float TouchMagnitude { get; private set; }
        #endregion

        #region 내부 상태
        private Vector2 _touchStartPosition;
        private bool isEnabled = false;
        private bool _isDragging = false;
        #endregion

        #region 초기화 및 설정
        public void Initialize(PlayerInput input, InputActionAsset inputActionAsset)
        {
            D.Log("TouchInputOperator 초기화됨");
            this.Input = input;
        }
        #endregion

        #region EnhancedTouch 지원
        /// <summary>
        /// EnhancedTouch 지원을 수동으로 활성화합니다
        /// </summary>
        public void EnableTouchSupport()
        {
            try
            {
                // The flag is set before EnhancedTouchSupport.Enable, so IsTouchActive already
                // reads true when OnTouchInputEnabled listeners run.
                isEnabled = true;
                EnhancedTouchSupport.Enable();
                OnTouchInputEnabled?.Invoke();
                D.Log("터치 지원 활성화");
            }
            catch (System.Exception e)
            {
                D.LogWarning($"터치 지원 활성화 실패: {e.Message}");
            }
        }

        /// <summary>
        /// EnhancedTouch 지원을 수동으로 비활성화합니다
        /// </summary>
        public void DisableTouchSupport()
        {
            try
            {
                // The flag is cleared first, so ProcessTouchInput stops on the next Update even
                // when disabling EnhancedTouch throws and only a warning is logged.
                isEnabled = false;
                EnhancedTouchSupport.Disable();
                OnTouchInputDisabled?.Invoke();
                D.Log("터치 지원 비활성화");
            }
            catch (System.Exception e)
            {
                D.LogWarning($"터치 지원 비활성화 실패: {e.Message}");
            }
        }
        #endregion

        #region 디바이스 변경 처리
        /// <summary>
        /// Switching to any non-touch device clears the drag flag and values but keeps
        /// CurrentTouchPosition, and it raises no touch events.
        /// </summary>
        public void OnDeviceChanged(InputDeviceType deviceType, GamepadType gamepadType)
        {
            if (deviceType == InputDeviceType.Touch)
            {
                D.Log("터치 입력 시스템 활성화됨");
                EnableTouchSupport();
            }
            else
            {
                // 터치 입력 시스템 비활성화
                _isDragging = false;
                NormalizedTouchValue = Vector2.zero;
                TouchMagnitude = 0f;
                
                D.Log("터치 입력 시스템 비활성화됨");
                DisableTouchSupport();
            }
        }
        #endregion

        #region 해제 및 정리
        /// <summary>
        /// Zeroes the values, always disables touch support and detaches all subscribers of the
        /// five touch events.
        /// </summary>
        public void Dispose()
        {
            // 상태 정리
            _isDragging = false;
            NormalizedTouchValue = Vector2.zero;
            TouchMagnitude = 0f;
            
            // EnhancedTouch 지원을 무조건 비활성화
            DisableTouchSupport();
            
            // 이벤트 구독 해제
            OnTouchValueChanged = null;
            OnTouchNormalizedValueChanged = null;
            OnTouchMagnitudeChanged = null;
            OnTouchStarted = null;
            OnTouchEnded = null;
        }
        #endregion

        #region 입력 처리
        public void Update()
        {
            ProcessTouchInput();
        }

        void ProcessTouchInput()
        {
            // While support is disabled, no touch is read and no event fires.
            if (!IsTouchActive)
            {
                return;
            }

            // 모든 활성 터치 처리
            var activeTouches = UnityEngine.InputSystem.EnhancedTouch.Touch.activeTouches;
            if (activeTouches.Count > 0)
            {
                // 단일 터치 처리 (이벤트 시스템)
                foreach (var touch in activeTouches)
                {
                    HandleTouch(touch);
                }
            }
        }

        private void HandleTouch(UnityEngine.InputSystem.EnhancedTouch.Touch touch)
        {
            // Phases not listed here, such as None, are ignored.
            switch (touch.phase)
            {
                case UnityEngine.InputSystem.TouchPhase.Began:
                    HandleTouchBegan(touch);
                    break;

                case UnityEngine.InputSystem.TouchPhase.Moved:
                case UnityEngine.InputSystem.TouchPhase.Stationary:
                    HandleTouchMoved(touch);
                    break;

                case UnityEngine.InputSystem.TouchPhase.Ended:
                case UnityEngine.InputSystem.TouchPhase.Canceled:
                    HandleTouchEnded(touch.finger.index);
                    break;
            }
        }

        void HandleTouchBegan(UnityEngine.InputSystem.EnhancedTouch.Touch touch)
        {
            // The start position is shared by all fingers, so a second finger touching down moves
            // the origin used for the first finger's offsets.
            _touchStartPosition = touch.screenPosition;
            _isDragging = true;
            CurrentTouchPosition = touch.screenPosition;

            // 초기 값 설정
            NormalizedTouchValue = Vector2.zero;
            TouchMagnitude = 0;

            OnTouchStarted?.Invoke(touch.finger.index);
            D.Log($"터치 시작 (ID: {touch.finger.index}): {touch.screenPosition}");
        }

        void HandleTouchMoved(UnityEngine.InputSystem.EnhancedTouch.Touch touch)
        {
            // Moved or Stationary phases that arrive after an Ended or Canceled touch has cleared
            // the flag are ignored until the next Began.
            if (!_isDragging)
            {
                return;
            }

            // 이동 벡터 계산
            var touchValue = touch.screenPosition - _touchStartPosition;

            // 고정 감도 값으로 정규화
            float sensitivity = 100;
            // Example: an offset of (30, 40) gives (0.3, 0.4) and magnitude 0.5. An offset of
            // (150, 0) gives (1.5, 0); its magnitude clamps to 1, while the normalized vector
            // itself stays unclamped.
            NormalizedTouchValue = touchValue / sensitivity;

            // 벡터의 크기 계산 및 0-1 범위로 클램프
            TouchMagnitude = Mathf.Clamp01(NormalizedTouchValue.magnitude);
            CurrentTouchPosition = touch.screenPosition;

            // 이벤트 발생
            OnTouchValueChanged?.Invoke(touch.finger.index, touchValue);
            // Stationary touches also reach this point, so these three events fire on every Update
            // while a finger is held after Began, even without movement.
            OnTouchNormalizedValueChanged?.Invoke(touch.finger.index, NormalizedTouchValue);
            OnTouchMagnitudeChanged?.Invoke(touch.finger.index, TouchMagnitude);
        }

        void HandleTouchEnded(int touchId)
        {
            // Ending any finger stops dragging for all fingers, since the flag is shared.
            _isDragging = false;

            // 상태 초기화 시 입력 값도 리셋
            NormalizedTouchValue = Vector2.zero;
            TouchMagnitude = 0;

            // 입력 값 리셋 이벤트 발생
            OnTouchValueChanged?.Invoke(touchId, Vector2.zero);
            // Listeners receive zero offset, zero normalized value and zero magnitude before
            // OnTouchEnded fires for the same finger index.
            OnTouchNormalizedValueChanged?.Invoke(touchId, Vector2.zero);
            OnTouchMagnitudeChanged?.Invoke(touchId, 0f);
            OnTouchEnded?.Invoke(touchId);
            D.Log($"터치 종료 (ID: {touchId})");
        }
        #endregion
    }
}
