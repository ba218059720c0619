using Dradaria;
using Dradaria.Common.Enum;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Components;
using TMPro;
using System.Text.RegularExpressions;

namespace Dradaria.Inputs
{
    /// <summary>
    /// Shows a "&lt;sprite name=...&gt; text" prompt whose icon follows the current device and
    /// binding. The GameObject activates or deactivates itself depending on the device type.
    /// </summary>
    public class InputKeyIndicator : MonoBehaviour, IPointerDownHandler
    {
        public enum CompositeType
        {
            /// <summary>
            /// A sentinel value: the action name is used in the icon instead of a control path.
            /// </summary>
            UseActionName = -2,  // ActionName을 키 이름으로 사용
            None = -1,  // 합성 바인딩 아님 (일반 바인딩)
            Up = 0,
            Down = 1,
            Left = 2,
            Right = 3,
            Negative = 4,
            Positive = 5
        }
        /// <summary>
        /// Required by Awake, which reads its components without a null check.
        /// </summary>
        [SerializeField]
        private TMP_Text keyDisplayText;

        [SerializeField]
        private InputActionReference inputAction;

        [SerializeField]
        private CompositeType compositeType = CompositeType.None;

        [SerializeField, HideInInspector]
        private LocalizeStringEvent localizeStringEvent;
        
        /// <summary>
        /// When this is null, the prompt stays hidden while Touch is the current device.
        /// </summary>
        [SerializeField]
        private InputBaseActionTrigger tochInputTrigger;

        /// <summary>
        /// The two flags distinguish a hide caused by this component for the device from a hide
        /// done externally, so device changes do not re-show something someone else turned off.
        /// </summary>
        private bool _isDisabledByDeviceType = false; // 장치 유형에 의한 비활성화 상태 추적
        private bool _isDisabledByOtherReasons = false; // 다른 이유로 인한 비활성화 상태 추적

        /// <summary>
        /// 터치 입력 트리거가 유효한지 확인
        /// </summary>
        public bool IsTouchInputValid => tochInputTrigger != null;

        private void Awake()
        {
            // LocalizeStringEvent 컴포넌트를 키 표시 텍스트에서 가져옴
            localizeStringEvent = keyDisplayText.GetComponent<LocalizeStringEvent>();
            
            // 초기 상태에서 키 표시 업데이트 시도
            TryUpdateKeyIndicator();
        }

        /// <summary>
        /// Clears the external-disable flag first; otherwise TryUpdateKeyIndicator would return
        /// without refreshing.
        /// </summary>
        private void OnEnable()
        {
            // 활성화 시 다른 비활성화 상태 플래그 초기화
            _isDisabledByOtherReasons = false;
            
            // LocalizeStringEvent 이벤트 구독
            if (localizeStringEvent != null)
            {
                localizeStringEvent.OnUpdateString.AddListener(OnLocalizedStringChanged);
            }
            
            // 활성화 시 현재 장치 상태로 키 표시 업데이트
            TryUpdateKeyIndicator();
            
            // 장치 변경 이벤트 구독
            InputDeviceManager.InputDeviceChanged -= OnInputDeviceChanged;
            InputDeviceManager.InputDeviceChanged += OnInputDeviceChanged;
        }

        private void OnDisable()
        {
            // LocalizeStringEvent 이벤트 구독 해제
            if (localizeStringEvent != null)
            {
                localizeStringEvent.OnUpdateString.RemoveListener(OnLocalizedStringChanged);
            }
            
            // 장치 변경 이벤트 구독 해제
            if (!_isDisabledByDeviceType)
            {
                InputDeviceManager.InputDeviceChanged -= OnInputDeviceChanged;
            }
            
            // 장치 타입에 의한 비활성화가 아닌 경우에만 다른 사유 플래그 설정
            if (!gameObject.activeInHierarchy && !_isDisabledByDeviceType)
            {
                // This runs only when the object is inactive in the hierarchy and this component
                // did not hide it for device reasons.
                _isDisabledByOtherReasons = true;
            }
        }
        
        #region 터치 입력

        public void PerformTouchInput()
        {
            if (!IsTouchInputValid)
            {
                return;
            }
            
            tochInputTrigger.InputPerform();
        }
        #endregion

        public void OnPointerDown(PointerEventData eventData)
        {
            PerformTouchInput();
        }

        /// <summary>
        /// Also unsubscribes in case OnDisable did not run before destruction; the static event
        /// would otherwise keep a reference to this instance.
        /// </summary>
        private void OnDestroy()
        {
            // 게임 오브젝트가 파괴될 때 이벤트 구독 해제
            InputDeviceManager.InputDeviceChanged -= OnInputDeviceChanged;
        }
        
        /// <summary>
        /// 로컬라이징된 문자열이 변경될 때 호출되는 메서드
        /// </summary>
        private void OnLocalizedStringChanged(string localizedText)
        {
            // 문자열이 변경되면 키 표시기 업데이트
            SetKeyIndicator(Singleton<InputDeviceManager>.Instance.CurrentInputDeviceType, 
                             Singleton<InputDeviceManager>.Instance.CurrentGamepadType);
        }
        
        /// <summary>
        /// 로컬라이징된 텍스트를 가져오는 헬퍼 메서드
        /// </summary>
        private string GetLocalizedText()
        {
            // LocalizeStringEvent가 있고 유효한 StringReference가 설정된 경우 로컬라이징된 문자열 사용
            if (localizeStringEvent != null && !localizeStringEvent.StringReference.IsEmpty)
            {
                // Without a localized string, the current text is reused with its sprite tags
                // removed. This stops icons from stacking on each refresh.
                return localizeStringEvent.StringReference.GetLocalizedString();
            }
            
            // 로컬라이징이 없거나 유효하지 않은 경우 sprite 태그를 제거한 텍스트 사용
            return Regex.Replace(keyDisplayText.text, "<sprite[^>]*>", "").Trim();
        }
        
        /// <summary>
        /// 입력 장치 타입과 게임패드 타입으로 장치 이름을 반환하는 메서드
        /// </summary>
        private string GetDeviceTypeName(InputDeviceType deviceType, GamepadType gamepadType)
        {
            string iconNamePrefix = string.Empty;
            
            // This always returns a non-empty name, with unknown types falling back to "Nintendo"
            // or "Xbox". Because of that, shouldBeActive depends only on the touch check.
            switch (deviceType)
            {
                case InputDeviceType.Keyboard:
                    iconNamePrefix = "Keyboard";
                    break;
                    
                case InputDeviceType.Gamepad:
                    switch (gamepadType)
                    {
                        case GamepadType.PlayStation:
                            iconNamePrefix = "PS";
                            break;
                        case GamepadType.Xbox:
                            iconNamePrefix = "Xbox";
                            break;
                        case GamepadType.Switch:
                        default:
                            iconNamePrefix = "Nintendo";
                            break;
                    }
                    break;
                    
                // Touch prompts use Xbox icons and resolve paths like a gamepad.
                case InputDeviceType.Touch:
                default:
                    // 터치 입력은 Xbox 타입으로 처리
                    iconNamePrefix = "Xbox";
                    break;
            }
            
            return iconNamePrefix;
        }

        /// <summary>
        /// 지정된 장치 타입에 해당하는 binding의 실제 입력 경로를 가져옵니다.
        /// </summary>
        /// <remarks>
        /// inputAction에서 실제 binding path를 가져오기 때문에 키바인딩이 변경되어도 자동으로 반영됩니다.
        /// Composite binding의 경우 compositeType에 따라 특정 부분의 path를 반환합니다.
        /// </remarks>
        private string GetControlPathForDevice(InputDeviceType deviceType)
        {
            if (inputAction == null || inputAction.action == null)
            {
                return null;
            }
            
            // UseActionName일 때는 경로를 사용하지 않음
            if (compositeType == CompositeType.UseActionName)
            {
                // The empty string makes SetKeyIndicator use the action-name icon.
                return "";
            }
            
            // InputAction 활성화 상태 확인
            InputAction action = inputAction.action;
            if (!action.enabled)
            {
                try
                {
                    // Resolves action.controls without enabling the action; if that throws, the
                    // action-name icon is used.
                    _ = action.controls;
                }
                catch
                {
                    // 활성화 실패 시 기본 경로 사용
                    return null;
                }
            }
            
            // compositeType이 None이 아니면 해당 composite 부분의 path를 직접 찾기
            if (compositeType != CompositeType.None)
            {
                // With a composite part selected, only the composite lookup is used, and an empty
                // result falls back to the action-name icon.
                string partName = GetCompositePartName(compositeType);
                if (!string.IsNullOrEmpty(partName))
                {
                    return GetCompositePartPath(action, deviceType, partName);
                }
            }
            
            // 1. 활성 컨트롤만 확인 (가장 정확한 방법)
            foreach (var control in action.controls)
            {
                if (control != null && control.device != null)
                {
                    var device = control.device;
                    string path = control.path;
                    
                    // 요청된 장치 타입에 해당하는 경로인지 확인
                    if (deviceType == InputDeviceType.Keyboard && 
                        (device is Keyboard || device is Mouse))
                    {
                        return path;
                    }
                    else if ((deviceType == InputDeviceType.Gamepad || deviceType == InputDeviceType.Touch) && 
                            device is Gamepad)
                    {
                        return path;
                    }
                }
            }
            
            // 2. 모든 컨트롤이 없으면 activeControl만 확인
            if (action.activeControl != null)
            {
                // activeControl is returned without checking its device, so it can be a control
                // from another device type.
                return action.activeControl.path;
            }
            
            // 3. 모든 바인딩 중에서 요청된 장치 타입에 가장 일치하는 바인딩 찾기 (composite 제외)
            foreach (var binding in action.bindings)
            {
                if (!string.IsNullOrEmpty(binding.path) && 
                    !binding.isComposite && 
                    !binding.isPartOfComposite)
                {
                    // Matched in lowercase against device prefixes, so bindings that name specific
                    // layouts such as "<XInputController>" are not matched.
                    string path = binding.path.ToLower();
                    
                    // 장치 타입별 분류
                    if (deviceType == InputDeviceType.Keyboard && 
                        (path.Contains("<keyboard>") || path.Contains("<mouse>")))
                    {
                        return binding.path;
                    }
                    else if ((deviceType == InputDeviceType.Gamepad || deviceType == InputDeviceType.Touch) && 
                            path.Contains("<gamepad>"))
                    {
                        return binding.path;
                    }
                }
            }

            return "";
        }
        
        /// <summary>
        /// CompositeType에 해당하는 composite 부분의 path를 직접 가져옵니다.
        /// </summary>
        private string GetCompositePartPath(InputAction action, InputDeviceType deviceType, string targetPartName)
        {
            var bindings = action.bindings;
            bool inComposite = false;
            
            // targetPartName이 비어있으면 빈 문자열 반환
            if (string.IsNullOrEmpty(targetPartName))
            {
                return "";
            }
            
            for (int i = 0; i < bindings.Count; i++)
            {
                var binding = bindings[i];
                
                // Composite 바인딩 시작
                if (binding.isComposite)
                {
                    // The composite flag turns on at the composite head and stays on until a
                    // binding that is neither the head nor a part. It matches the first part with
                    // the right name and device across all composites.
                    inComposite = true;
                    continue;
                }
                
                // Composite 내부 부분 바인딩
                if (binding.isPartOfComposite && inComposite)
                {
                    // 대소문자 무시하고 부분 이름 비교
                    bool nameMatches = string.Equals(binding.name, targetPartName, System.StringComparison.OrdinalIgnoreCase);
                    
                    if (nameMatches && !string.IsNullOrEmpty(binding.path))
                    {
                        // 장치 타입별 필터링
                        string path = binding.path.ToLower();
                        bool deviceMatches = false;
                        
                        if (deviceType == InputDeviceType.Keyboard)
                        {
                            deviceMatches = path.Contains("<keyboard>") || path.Contains("<mouse>");
                        }
                        else if (deviceType == InputDeviceType.Gamepad || deviceType == InputDeviceType.Touch)
                        {
                            deviceMatches = path.Contains("<gamepad>");
                        }
                        
                        if (deviceMatches)
                        {
                            return binding.path;
                        }
                    }
                }
                // Composite가 끝났으면 초기화
                else if (!binding.isPartOfComposite)
                {
                    inComposite = false;
                }
            }
            
            return "";
        }
        
        /// <summary>
        /// CompositeType에서 해당하는 부분 이름을 반환합니다.
        /// </summary>
        private string GetCompositePartName(CompositeType compositeType)
        {
            switch (compositeType)
            {
                case CompositeType.Up: return "up";
                case CompositeType.Down: return "down";
                case CompositeType.Left: return "left";
                case CompositeType.Right: return "right";
                case CompositeType.Negative: return "negative";
                case CompositeType.Positive: return "positive";
                default: return "";
            }
        }
        
        /// <summary>
        /// 컨트롤 경로에서 아이콘 이름을 생성합니다.
        /// </summary>
        /// <remarks>
        /// 예: "<Keyboard>/a" -> "Keyboard_a_Icon"
        /// 예: "<Gamepad>/buttonSouth" -> "Xbox_buttonSouth_Icon"
        /// </remarks>
        private string GetIconNameFromControlPath(string controlPath, string deviceTypeName)
        {
            if (string.IsNullOrEmpty(controlPath))
            {
                return null;
            }

            // 경로에서 장치와 컨트롤 이름 추출
            // 형식: "<Device>/Control" 또는 "<Device>/Sub/Control"
            string[] parts = controlPath.Split('/');
            
            if (parts.Length < 2)
            {
                return null;
            }
            
            string controlName;
            
            switch (compositeType)
            {
                case CompositeType.Up:
                case CompositeType.Down:
                case CompositeType.Left:
                case CompositeType.Right:
                    // 방향 부분: 가능하면 마지막 두 부분 사용
                    if (parts.Length > 2)
                    {
                        // Direction parts can use nested paths, so "<Gamepad>/dpad/up" gives
                        // "dpad_up" and the icon "Xbox_dpad_up_Icon".
                        controlName = parts[parts.Length - 2] + "_" + parts[parts.Length - 1];
                    }
                    else
                    {
                        controlName = parts[parts.Length - 1];
                    }
                    break;
                default:
                    // 그 외: 마지막 부분만 사용
                    controlName = parts[parts.Length - 1];
                    break;
            }

            // Example: "<Keyboard>/space" with the prefix "Keyboard" gives "Keyboard_space_Icon".
            return $"{deviceTypeName}_{controlName}_Icon";
        }

        private void SetKeyIndicator(InputDeviceType deviceType, GamepadType gamepadType)
        {
            // 유효성 검사
            if (inputAction == null || inputAction.action == null || keyDisplayText == null || keyDisplayText.text == null)
                return;

            // 장치 타입에 따른 경로 이름 결정
            string deviceTypeName = GetDeviceTypeName(deviceType, gamepadType);
            
            // 로컬라이징 + rich text 형식과 sprite 태그
            string localizedText = GetLocalizedText();
            
            // 터치 입력의 경우 IsTouchInputValid 체크
            bool shouldBeActive = !string.IsNullOrEmpty(deviceTypeName);
            
            if (deviceType == InputDeviceType.Touch)
            {
                // 터치 입력 트리거가 유효하지 않으면 비활성화
                shouldBeActive = shouldBeActive && IsTouchInputValid;
            }
            
            // 장치 타입에 의한 비활성화 상태 설정
            _isDisabledByDeviceType = !shouldBeActive;
            
            // 다른 이유로 비활성화된 상태가 아닌 경우에만 처리
            if (!_isDisabledByOtherReasons)
            {
                // 게임 오브젝트 활성화/비활성화
                if (gameObject.activeSelf != shouldBeActive)
                {
                    // Changing the active state here triggers OnEnable or OnDisable, which
                    // re-enters this method or sets the flags.
                    gameObject.SetActive(shouldBeActive);
                }
            }
            
            // 비활성 상태이면 텍스트도 비우고 종료
            if (!gameObject.activeSelf)
            {
                // Reached when the object is hidden, including by an external reason, in which
                // case the text is cleared without changing the active state.
                keyDisplayText.text = string.Empty;
                return;
            }
            
            // 장치별 경로에서 실제 path 가져오기
            string deviceSpecificPath = GetControlPathForDevice(deviceType);
            
            if (string.IsNullOrEmpty(deviceSpecificPath))
            {
                // 경로를 찾을 수 없으면 기존 방식 사용
                string fallbackIconName = deviceTypeName + "_" + inputAction.action.name + "_Icon";
                // Example: a Gamepad device with PlayStation type and the action "Jump" gives
                // "PS_Jump_Icon".
                keyDisplayText.text = $"<sprite name=\"{fallbackIconName}\"> {localizedText}";
                return;
            }
            
            // 경로에서 아이콘 이름 생성
            string iconName = GetIconNameFromControlPath(deviceSpecificPath, deviceTypeName);
            
            keyDisplayText.text = $"<sprite name=\"{iconName}\"> {localizedText}";
        }

        private void OnInputDeviceChanged(InputDeviceType deviceType, GamepadType gamepadType)
        {
            // 다른 이유로 비활성화된 상태라면 이벤트 처리 중단
            if (_isDisabledByOtherReasons)
            {
                return;
            }
            
            SetKeyIndicator(deviceType, gamepadType);
        }
        
        /// <summary>
        /// 현재 입력 장치 상태에 따라 키 표시기를 업데이트 시도합니다.
        /// </summary>
        private void TryUpdateKeyIndicator()
        {
            // 다른 이유로 비활성화된 상태라면 업데이트하지 않음
            if (_isDisabledByOtherReasons)
            {
                return;
            }
            
            // InputDeviceManager가 초기화되었는지 확인
            InputDeviceManager deviceManager = Singleton<InputDeviceManager>.Instance;
            // With no manager available, the prompt keeps its serialized text until OnEnable or a
            // device change event refreshes it.
            if (deviceManager == null)
            {
                // InputDeviceManager가 없으면 대기
                return;
            }

            // 현재 입력 장치 상태 가져오기
            InputDeviceType deviceType = deviceManager.CurrentInputDeviceType;
            GamepadType gamepadType = deviceManager.CurrentGamepadType;

            // 키 표시기 업데이트
            SetKeyIndicator(deviceType, gamepadType);
        }
    }
}
