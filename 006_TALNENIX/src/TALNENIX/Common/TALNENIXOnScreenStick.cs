using TALNENIX.Common;
using Dradaria;
using Dradaria.Inputs;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.EventSystems;

namespace TALNENIX.Common
{
    /// <summary>
    /// Drives an on-screen joystick from TouchInputOperator events, not from EventSystem drag
    /// callbacks, and forwards the clamped, dead-zoned direction to an ICGSInputInvoker on the same
    /// object.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class TALNENIXOnScreenStick : MonoBehaviour
    {
        [SerializeField] private float movementRange = 50;
        [SerializeField] private ScreenStickType stickType = ScreenStickType.Fixed;
        [SerializeField] private AxisOptions axisOptions = AxisOptions.Both;
        [SerializeField] private float deadZone = 0;
        [SerializeField] private bool showOnlyWhenPressed = false;
        [SerializeField] private float dragThreshold = 1f;
        [SerializeField] private bool filterByTouchId = false;
        /// <summary>
        /// The filter is applied only when filterByTouchId is set and this is not -1, so -1 always
        /// lets every touch through.
        /// </summary>
        [SerializeField, Tooltip("특정 터치 ID만 처리 (-1이면 모든 터치 허용)")] private int targetTouchId = -1;
        [SerializeField] private RectTransform background;
        [SerializeField] private RectTransform handle;
        
        private ICGSInputInvoker<Vector2> inputInvoker;
        
        public enum ScreenStickType
        {
            Fixed,
            Floating,
            Dynamic
        }
        
        public enum AxisOptions
        { 
            Both, 
            Horizontal, 
            Vertical 
        }

        public ScreenStickType StickType
        {
            get { return stickType; }
            set { stickType = value; }
        }
        
        public float MovementRange
        {
            get { return movementRange; }
            set { movementRange = value; }
        }
        
        public float DeadZone
        {
            get { return deadZone; }
            set { deadZone = value; }
        }
        
        public bool FilterByTouchId
        {
            get { return filterByTouchId; }
            set { filterByTouchId = value; }
        }
        
        public int TargetTouchId
        {
            get { return targetTouchId; }
            set { targetTouchId = value; }
        }
        
        public Vector2 RawValue
        {
            get { return rawValue; }
            protected set { rawValue = value; }
        }

        public Vector2 NormalizedValue
        {
            get { return normalizedValue; }
            protected set { normalizedValue = value; }
        }

        public float Magnitude
        {
            get { return magnitude; }
            protected set { magnitude = value; }
        }

        private Vector2 rawValue;
        private Vector2 normalizedValue;
        private float magnitude;
        private bool _isActive;
        private Vector2 _startPosition; // 터치 시작 위치
        private bool _hasPassedThreshold; // 이동 임계값을 넘었는지 여부
        private Vector2 _backgroundFollow; // Dynamic 모드에서 배경이 따라간 거리
        private TouchInputOperator _touchInputOperator;
        private Canvas canvas;
        
        /// <summary>
        /// Expects InputDeviceManager and background to exist at Awake, and a parent Canvas before
        /// any non-fixed stick moves its background.
        /// </summary>
        protected void Awake()
        {
            canvas = GetComponentInParent<Canvas>();
            inputInvoker = GetComponent<ICGSInputInvoker<Vector2>>();
            _touchInputOperator = InputDeviceManager.Instance.GetOperator<TouchInputOperator>();
            // The background starts hidden only when showOnlyWhenPressed is set; it is shown again
            // from InitializeStickVisuals.
            background.gameObject.SetActive(!showOnlyWhenPressed);
            
            // 초기 활성화 상태 설정
            UpdateGameObjectActiveState();
            
            // 입력 디바이스 변경 이벤트 구독
            if (_touchInputOperator != null)
            {
                // These subscriptions are made once in Awake and removed in OnDestroy, unlike the touch
                // events that follow OnEnable and OnDisable.
                _touchInputOperator.OnTouchInputEnabled += UpdateGameObjectActiveState;
                _touchInputOperator.OnTouchInputDisabled += UpdateGameObjectActiveState;
            }
        }

        /// <summary>
        /// Touch handlers are bound only while enabled, so a stick hidden by
        /// UpdateGameObjectActiveState stops receiving touches.
        /// </summary>
        protected void OnEnable()
        {
            if (_touchInputOperator != null)
            {
                // 새로운 터치 이벤트 구독
                _touchInputOperator.OnTouchStarted += HandleTouchStarted;
                _touchInputOperator.OnTouchValueChanged += HandleTouchValueChanged;
                _touchInputOperator.OnTouchNormalizedValueChanged += HandleTouchNormalizedValueChanged;
                _touchInputOperator.OnTouchMagnitudeChanged += HandleTouchMagnitudeChanged;
                _touchInputOperator.OnTouchEnded += HandleTouchEnded;
            }
        }
        
        protected void OnDisable()
        {
            if (_touchInputOperator != null)
            {
                // 터치 이벤트 구독 해제
                _touchInputOperator.OnTouchStarted -= HandleTouchStarted;
                _touchInputOperator.OnTouchValueChanged -= HandleTouchValueChanged;
                _touchInputOperator.OnTouchNormalizedValueChanged -= HandleTouchNormalizedValueChanged;
                _touchInputOperator.OnTouchMagnitudeChanged -= HandleTouchMagnitudeChanged;
                _touchInputOperator.OnTouchEnded -= HandleTouchEnded;
            }
        }

        protected void OnDestroy()
        {
            if (_touchInputOperator != null)
            {
                _touchInputOperator.OnTouchInputEnabled -= UpdateGameObjectActiveState;
                _touchInputOperator.OnTouchInputDisabled -= UpdateGameObjectActiveState;
            }
        }

        // 새로운 터치 이벤트 핸들러들
        private void HandleTouchStarted(int touchId)
        {
            // 특정 터치 ID만 필터링
            if (filterByTouchId && targetTouchId != -1 && touchId != targetTouchId)
            {
                D.Log($"터치 ID 필터링: 대상 ID({targetTouchId})와 일치하지 않음 (현재 ID: {touchId})");
                return;
            }
            
            // EventSystem을 사용해서 현재 터치가 UI 엘리먼트에 닿아있는지 확인
            if (IsPointerOverOtherObject(touchId))
            {
                // A touch that starts over other UI is not taken up; a drag already in progress
                // stays active.
                D.Log("다른 터치 가능한 오브젝트 위에서 터치 시작됨 - TALNENIXOnScreenStick 비활성화");
                return;
            }
            
            Vector2 touchPosition = _touchInputOperator.CurrentTouchPosition;
            
            // 터치 위치가 유효한지 확인
            if (float.IsInfinity(touchPosition.x) || float.IsInfinity(touchPosition.y) || 
                float.IsNaN(touchPosition.x) || float.IsNaN(touchPosition.y))
            {
                D.LogWarning($"Invalid touch position detected: {touchPosition}");
                return;
            }
            
            _isActive = true;
            _startPosition = touchPosition; // 터치 시작 위치 저장
            // With a threshold of zero or less the stick engages on the first touch; otherwise
            // visuals wait until the finger has moved past dragThreshold.
            _hasPassedThreshold = dragThreshold <= 0; // 임계값이 0이면 즉시 활성화
            
            if (!_hasPassedThreshold)
            {
                return; // 아직 임계값을 넘지 않았으면 시각적 요소 초기화 보류
            }
            
            // 임계값을 넘었으면 시각적 요소 초기화
            InitializeStickVisuals();
            
            D.Log($"터치 시작 (ID: {touchId}): {_touchInputOperator.CurrentTouchPosition}");
        }
        
        /// <summary>
        /// 스틱의 시각적 요소(배경 이동 등)를 초기화합니다.
        /// </summary>
        private void InitializeStickVisuals()
        {
            // 터치가 시작되면 GameObject를 활성화 (터치가 비활성화 상태일 때만)
            if (!gameObject.activeSelf && _touchInputOperator.IsTouchActive)
            {
                gameObject.SetActive(true);
                D.Log("터치 시작으로 인해 TALNENIXOnScreenStick GameObject를 활성화합니다.");
            }
            
            // The background follows the touch only in ScreenSpaceOverlay, where a screen-space
            // touch position matches world position directly.
            if (stickType != ScreenStickType.Fixed && canvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                // 배경을 터치 시작 위치로 이동 (메인 캔버스 Overlay 기준)
                if (float.IsInfinity(_startPosition.x) || float.IsInfinity(_startPosition.y) || 
                    float.IsNaN(_startPosition.x) || float.IsNaN(_startPosition.y))
                {
                    return;
                }
                
                background.position = _startPosition;
            }
            
            // 표시 여부 설정
            if (showOnlyWhenPressed)
            {
                background.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// delta is treated as an offset in the same units as movementRange; for example, with a
        /// range of 50 and a delta of (100, 0), the value is clamped to (50, 0) and becomes (1, 0).
        /// </summary>
        private void HandleTouchValueChanged(int touchId, Vector2 delta)
        {
            // 특정 터치 ID만 필터링
            if (filterByTouchId && targetTouchId != -1 && touchId != targetTouchId)
            {
                return; // 다른 터치는 무시
            }

            if (!_isActive)
            {
                return;
            }
            
            // 임계값 처리
            if (!_hasPassedThreshold)
            {
                // The distance is measured against the current touch position, not against delta,
                // so the threshold is in screen units.
                float distance = Vector2.Distance(_touchInputOperator.CurrentTouchPosition, _startPosition);
                if (distance > dragThreshold)
                {
                    _hasPassedThreshold = true;
                    // 임계값을 넘었으므로 시각적 요소 초기화
                    InitializeStickVisuals();
                }
                else
                {
                    return; // 임계값을 넘지 않았으면 아무것도 하지 않음
                }
            }
            
            var movement = delta;
            var range = movementRange;
            
            if (movement.magnitude > range)
            {
                movement = movement.normalized * range;
            }

            // Axis masking happens after clamping, so a Horizontal stick pushed diagonally reports
            // less than full magnitude; for example, (0.6, 0.8) becomes (0.6, 0).
            Vector2 newNormalizedValue = (movement / range) * EnabledAxis();
            float newMagnitude = newNormalizedValue.magnitude;
            // deadZone is compared against the normalized magnitude, so it is a fraction of
            // movementRange; 0.2 means 10 units of a 50-unit range.
            if (newMagnitude < deadZone)
            {
                // 조이스틱 방향값도 0으로 설정.
                newNormalizedValue = Vector2.zero;
                newMagnitude = 0;
            }
            else
            {
                // 데드존을 벗어난 경우에만 정규화
                if (newMagnitude > 1f)
                {
                    newNormalizedValue = newNormalizedValue.normalized;
                }
            }

            // The invoker receives the value before the properties are set, so anything reading
            // RawValue during the callback still sees the previous frame.
            inputInvoker?.Invoke(newNormalizedValue);
            RawValue = newNormalizedValue;
            NormalizedValue = newNormalizedValue;
            Magnitude = newMagnitude;
            
            // 핸들 위치 업데이트
            handle.anchoredPosition = newNormalizedValue * movementRange;
            
            // Dynamic 모드에서 핸들이 배경 경계를 넘어섰을 때 배경 이동
            // The background is kept as far past its place as the touch is past the range, from the
            // unclamped delta, so it follows the finger out and back.
            if (stickType == ScreenStickType.Dynamic)
            {
                Vector2 excess = delta - movement;
                background.anchoredPosition += excess - _backgroundFollow;
                _backgroundFollow = excess;
            }
        }
        
        private void HandleTouchNormalizedValueChanged(int touchId, Vector2 normalizedValue)
        {
            // 특정 터치 ID만 필터링 (정규화 값 변경 시에도 일관성 유지)
            if (filterByTouchId && targetTouchId != -1 && touchId != targetTouchId)
            {
                return;
            }
        }
        
        private void HandleTouchMagnitudeChanged(int touchId, float magnitude)
        {
            // 특정 터치 ID만 필터링 (크기 변경 시에도 일관성 유지)
            if (filterByTouchId && targetTouchId != -1 && touchId != targetTouchId)
            {
                return;
            }
        }
        
        /// <summary>
        /// Ending resets values and pushes a zero to the invoker so movement does not continue
        /// after the finger lifts.
        /// </summary>
        private void HandleTouchEnded(int touchId)
        {
            // 특정 터치 ID만 필터링
            if (filterByTouchId && targetTouchId != -1 && touchId != targetTouchId)
            {
                return; // 다른 터치는 무시
            }
            
            // 활성화된 터치가 없으면 처리하지 않음
            if (!_isActive)
            {
                return;
            }
            
            // 스틱 리셋
            RawValue = Vector2.zero;
            NormalizedValue = Vector2.zero;
            Magnitude = 0;
            
            // inputInvoker를 통해 입력 전달
            inputInvoker?.Invoke(Vector2.zero);
            
            // 핸들 위치 리셋
            handle.anchoredPosition = Vector2.zero;
            
            if (showOnlyWhenPressed)
            {
                background.gameObject.SetActive(false);
            }
            
            _isActive = false;
            
            // 터치가 종료되면 GameObject도 비활성화 (터치가 비활성화 상태일 때만)
            UpdateGameObjectActiveState();
            
            D.Log($"터치 종료 (ID: {touchId})");
        }

        private void OnInputDeviceChanged(Dradaria.Common.Enum.InputDeviceType deviceType, Dradaria.Common.Enum.GamepadType gamepadType)
        {
            UpdateGameObjectActiveState();
        }

        /// <summary>
        /// GameObject의 활성화 상태를 업데이트합니다.
        /// 터치 입력이 비활성화되면 자동으로 비활성화됩니다.
        /// </summary>
        private void UpdateGameObjectActiveState()
        {
            // Without a touch operator the object keeps whatever active state it had.
            if (_touchInputOperator == null) return;
            
            if (!_touchInputOperator.IsTouchActive)
            {
                // 터치 입력이 비활성화 상태면 GameObject 비활성화
                gameObject.SetActive(false);
                D.Log("터치 입력이 비활성화되어 TALNENIXOnScreenStick GameObject를 비활성화합니다.");
            }
            else
            {
                // 터치 입력이 활성화 상태면 GameObject 활성화
                gameObject.SetActive(true);
            }
        }
        
        private bool IsPointerOverOtherObject(int touchId)
        {
            var eventSystem = EventSystem.current;

            // 터치했을 때 위에 UI가 있다면 입력방지
            if (eventSystem.IsPointerOverGameObject(touchId) || eventSystem.IsPointerOverGameObject())
            {
                D.Log("터치했을 때 위에 UI가 있다면 입력방지");
                return true;
            }

            if (Input.touchCount > 0)
            {
                // The legacy Input check looks only at the first touch, and only in the frame it
                // began.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {
                        D.Log("터치했을 때 위에 UI가 있다면 입력방지");
                        return true;
                    }
                }
            }

            return false;
        }

        private Vector2 EnabledAxis()
        {
            if (axisOptions == AxisOptions.Horizontal)
            {
                return Vector2.right;
            }
            else if (axisOptions == AxisOptions.Vertical)
            {
                return Vector2.up;
            }
            return Vector2.one;
        }
    }
}
