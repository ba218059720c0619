using System;
using Dradaria;
using Dradaria.Common.Enum;
using UnityEngine;
using UnityEngine.InputSystem;
using R3;

namespace Dradaria.Inputs {
    public class InputDeviceManager : Singleton<InputDeviceManager>
    {
        
        [SerializeField] private PlayerInput playerInput;
        [SerializeField] private InputActionAsset inputActionAsset;
        
        /// <summary>
        /// 플레이어 입력 객체를 가져옵니다.
        /// </summary>
        public PlayerInput PlayerInput => playerInput;
        
        /// <summary>
        /// 입력 액션 에셋을 가져옵니다.
        /// </summary>
        public InputActionAsset InputActionAsset => inputActionAsset;
        
        // 입력 디바이스 변경 이벤트 (Static 정적 이벤트)
        public static event Action<InputDeviceType, GamepadType> InputDeviceChanged;
        /// <summary>
        /// Both OnAdd and OnEnablerAdded fire for every added enabler; OnRemove and
        /// OnEnablerRemoved fire together likewise.
        /// </summary>
        public static Action OnAdd;
        public static Action OnRemove;
        public static Action OnEnablerAdded;
        public static Action OnEnablerRemoved;
        
        // Operators (Composition 패턴)
        private IInputDeviceOperator[] operators;
        /// <summary>
        /// The per-frame subscription that drives every operator's Update.
        /// </summary>
        private IDisposable _updateSubscription;
          /// <summary>
          /// Add and Remove are routed to DeviceEnablerOperator only after Start subscribes; values
          /// pushed before then are lost.
          /// </summary>
          private readonly Subject<IInputDeviceEnabler> _addSubject = new Subject<IInputDeviceEnabler>();
        private readonly Subject<IInputDeviceEnabler> _removeSubject = new Subject<IInputDeviceEnabler>();
        
        /// <summary>
        /// 디바이스 활성화 요청 구독 스트림
        /// </summary>
        public Subject<IInputDeviceEnabler> Add => _addSubject;
        
        /// <summary>
        /// 디바이스 비활성화 요청 구독 스트림
        /// </summary>
        public Subject<IInputDeviceEnabler> Remove => _removeSubject;
        
        // R3 DisposableBag for memory management
        private R3.DisposableBag _disposables = new R3.DisposableBag();
        
        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            // Operators must exist before the subscriptions and event bindings below, which look
            // them up with GetOperator.
            InitializeOperators();
            _disposables = new R3.DisposableBag();

            // 1. Subscriptions
            _addSubject.Subscribe(enabler => 
            {
                // Null-conditional because GetOperator returns null when no operator of that type
                // is registered.
                GetOperator<DeviceEnablerOperator>()?.AddEnabler(enabler);
            }).AddTo(ref _disposables);

            _removeSubject.Subscribe(enabler => 
            {
                GetOperator<DeviceEnablerOperator>()?.RemoveEnabler(enabler);
            }).AddTo(ref _disposables);

            // 2. Event Binding
            var detectionOp = GetOperator<DeviceDetectionOperator>();
            if (detectionOp != null)
            {
                // Bound before DetectInitialDevice so changes from the initial detection are
                // forwarded too.
                detectionOp.DeviceChanged += OnDeviceChangedInternal;
            }

            var enablerOp = GetOperator<DeviceEnablerOperator>();
            if (enablerOp != null)
            {
                // These lambdas are never removed in OnDestroy; the operator is disposed along
                // with its handlers.
                enablerOp.OnEnablerAdded += () => { OnAdd?.Invoke(); OnEnablerAdded?.Invoke(); };
                enablerOp.OnEnablerRemoved += () => { OnRemove?.Invoke(); OnEnablerRemoved?.Invoke(); };
            }

            // Broadcasts the starting state to listeners and operators even when nothing changed
            // since Initialize.
            DetectInitialDevice();
            StartOperatorUpdateStream();
        }

        private void OnDestroy()
        {
            // Stops the per-frame loop before operators are disposed, so Update is never called on
            // a disposed operator.
            StopOperatorUpdateStream();

            var detectionOp = GetOperator<DeviceDetectionOperator>();
            if (detectionOp != null)
            {
                detectionOp.DeviceChanged -= OnDeviceChangedInternal;
            }

            DisposeOperators();
            _disposables.Dispose();
        }

        private void InternalUpdateDeviceInfo(PlayerInput input)
        {
            var detectionOp = GetOperator<DeviceDetectionOperator>();
            if (detectionOp != null)
            {
                detectionOp.UpdateDeviceInfo(input);
            }
        }
        
        /// <summary>
        /// 특정 enabler보다 높은 우선순위를 가진 활성화된 enabler가 있는지 확인합니다.
        /// </summary>
        /// <param name="currentEnabler">확인할 기준 enabler</param>
        /// <returns>더 높은 우선순위의 활성화된 enabler가 있으면 true</returns>
        public bool HasHigherPriorityEnabler(IInputDeviceEnabler currentEnabler)
        {
            var op = GetOperator<DeviceEnablerOperator>();
            // False when no enabler operator is registered.
            return op?.HasHigherPriorityEnabler(currentEnabler) ?? false;
        }
        
        /// <summary>
        /// 등록된 enabler의 개수를 반환합니다.
        /// </summary>
        public int Count => GetOperator<DeviceEnablerOperator>()?.EnablerCount ?? 0;
        
        /// <summary>
        /// 현재 입력 디바이스 타입을 가져옵니다.
        /// </summary>
        public InputDeviceType CurrentInputDeviceType => GetOperator<DeviceDetectionOperator>()?.CurrentDeviceType ?? default;
        
        /// <summary>
        /// 현재 게임패드 타입을 가져옵니다.
        /// </summary>
        public GamepadType CurrentGamepadType => GetOperator<DeviceDetectionOperator>()?.CurrentGamepadType ?? default;
        
        /// <summary>
        /// 입력 디바이스 정보를 갱신합니다.
        /// </summary>
        /// <param name="input">PlayerInput 객체. null인 경우 이벤트만 발생</param>
        public void UpdateDeviceInfo(PlayerInput input) => InternalUpdateDeviceInfo(input);
        
        
        /// <summary>
        /// Intro 진입 등에서 즉시 조작계를 게임패드로 고정합니다.
        /// 게임패드가 없으면 키보드&마우스로 전환합니다.
        /// </summary>
        public void ForceControlSchemeForIntro()
        {
            // Does nothing and skips the refresh when no PlayerInput is assigned.
            if (playerInput == null)
            {
                return;
            }

            // A failed scheme switch is swallowed so the device info below is still refreshed.
            try
            {
                var gamepad = Gamepad.current;
                if (gamepad != null)
                {
                    // The scheme names must match the control scheme names in the action asset
                    // exactly.
                    playerInput.SwitchCurrentControlScheme("Gamepad", gamepad);
                }
                else if (Keyboard.current != null)
                {
                    var keyboard = Keyboard.current;
                    var mouse = Mouse.current;
                    if (mouse != null)
                    {
                        playerInput.SwitchCurrentControlScheme("Keyboard&Mouse", keyboard, mouse);
                    }
                    else
                    {
                        playerInput.SwitchCurrentControlScheme("Keyboard&Mouse", keyboard);
                    }
                }
            }
            catch (Exception)
            {
            }

            // Runs even when no scheme could be chosen, such as with no gamepad and no keyboard.
            UpdateDeviceInfo(playerInput);
        }

        #region Operator Management
        
        /// <summary>
        /// 등록된 Operator 중 타입에 맞는 Operator를 반환합니다.
        /// </summary>
        public T GetOperator<T>() where T : IInputDeviceOperator
        {
            // Null before Start has run InitializeOperators.
            if (operators == null) return default;
            
            foreach (var op in operators)
            {
                // Returns the first match in array order, so each operator type should appear
                // once.
                if (op is T target) return target;
            }
            return default;
        }
        
        /// <summary>
        /// 모든 InputDevice Operators를 초기화합니다.
        /// </summary>
        private void InitializeOperators()
        {
            // Operator 인스턴스 생성
            operators = new IInputDeviceOperator[]
            {
                new DeviceDetectionOperator(),
                new InputActionOperator(),
                new DeviceEnablerOperator(),
                new TouchInputOperator()
            };
            
            // 모든 Operator 초기화
            foreach (var op in operators)
            {
                op.Initialize(playerInput, inputActionAsset);
            }
            
            D.Log("모든 InputDevice Operators 초기화 완료");
        }
        
        /// <summary>
        /// Operator들의 Update를 R3 스트림으로 구동합니다.
        /// </summary>
        private void StartOperatorUpdateStream()
        {
            // Prevents two per-frame loops if this is called again.
            StopOperatorUpdateStream();

            if (operators == null || operators.Length == 0)
            {
                return;
            }

            _updateSubscription = R3.Observable.EveryUpdate().Subscribe(_ =>
            {
                foreach (var op in operators)
                {
                    op.Update();
                }
            });
        }
        
        /// <summary>
        /// Operator 업데이트 스트림을 정리합니다.
        /// </summary>
        private void StopOperatorUpdateStream()
        {
            _updateSubscription?.Dispose();
            _updateSubscription = null;
        }
        
        /// <summary>
        /// 초기 디바이스 상태를 감지합니다.
        /// </summary>
        private void DetectInitialDevice()
        {
            if (playerInput != null)
            {
                D.Log("초기 디바이스 감지 시작");
                var detectionOp = GetOperator<DeviceDetectionOperator>();
                detectionOp?.UpdateDeviceInfo(playerInput);
            }
            else
            {
                D.LogWarning("PlayerInput이 설정되지 않아 초기 디바이스 감지를 수행할 수 없습니다.");
            }
            
            // Runs even without a PlayerInput, so listeners always get a starting state.
            NotifyInitialDeviceState();
        }
        
        /// <summary>
        /// 디바이스 상태를 모든 Operator에 알립니다.
        /// </summary>
        private void NotifyInitialDeviceState()
        {
            var deviceType = CurrentInputDeviceType;
            var gamepadType = CurrentGamepadType;
            
            D.Log($"초기 디바이스 상태 알림: {deviceType}, {gamepadType}");
            NotifyDeviceChangeToAll(deviceType, gamepadType);
        }
        
        /// <summary>
        /// 디바이스 변경 이벤트를 모든 Operator에 알립니다.
        /// </summary>
        private void NotifyDeviceChangeToAll(InputDeviceType deviceType, GamepadType gamepadType)
        {
            // 모든 Operator에 이벤트 전달
            foreach (var op in operators ?? Array.Empty<IInputDeviceOperator>())
            {
                op.OnDeviceChanged(deviceType, gamepadType);
            }
            
            // 정적 이벤트는 Operator 다음에 발생 (리스너가 바뀐 버튼 매핑과 터치 상태를 보도록)
            InputDeviceChanged?.Invoke(deviceType, gamepadType);
        }
        
        /// <summary>
        /// 모든 Operator를 해제합니다.
        /// </summary>
        private void DisposeOperators()
        {
            if (operators == null || operators.Length == 0) return;
            
            foreach (var op in operators)
            {
                // Null entries in the array are skipped.
                op?.Dispose();
            }
            
            D.Log("모든 InputDevice Operators 해제 완료");
        }
        
        #endregion
        
        #region Event Handlers
        
        /// <summary>
        /// DeviceDetectionOperator의 디바이스 변경 이벤트를 처리합니다.
        /// 다른 Operator들에게 이벤트를 전달합니다.
        /// </summary>
        private void OnDeviceChangedInternal(InputDeviceType deviceType, GamepadType gamepadType)
        {
            D.Log($"디바이스 변경 감지: {deviceType}, {gamepadType}");
            NotifyDeviceChangeToAll(deviceType, gamepadType);
        }
        
        #endregion
    }
}
