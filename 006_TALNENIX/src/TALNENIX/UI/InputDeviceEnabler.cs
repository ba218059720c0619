using System.Collections.Generic;
using Dradaria.Common.Enum;
using Dradaria.Inputs;
using UnityEngine;

namespace TALNENIX.UI
{
  /// <summary>
  /// Shows its targets only when the current device and, if set, gamepad type match, unless a
  /// higher priority enabler is registered with the manager.
  /// </summary>
  public class InputDeviceEnabler : MonoBehaviour, IInputDeviceEnabler
  {
    [Tooltip("InputDeviceType 키보드 또는 게임패드")]
    public InputDeviceType InputDeviceType;
    [Tooltip("GamepadType 게임패드 타입 None 이면 신경 안씀")]
    public GamepadType GamepadType;
    [Tooltip("다른 Enabler 대해 무시할지 여부")]
    public bool IsIgnoreOtherEnabler;

    public List<GameObject> targetList = new List<GameObject>();

    public bool IsActive => this.gameObject.activeInHierarchy;
    public string Name => name;

    private void Awake()
    {
      if (targetList == null)
      {
        targetList = new List<GameObject>();
      }
    }

    private void OnEnable()
    {
      // 컴포넌트가 활성화될 때 InputDeviceManager에 이벤트 구독
      InputDeviceManager.Instance.Add.OnNext(this);
      // Other enablers being added or removed can change priority, so every enabler re-evaluates
      // on those events too.
      InputDeviceManager.InputDeviceChanged += OnInputDeviceChanged;
      InputDeviceManager.OnAdd += OnInputDeviceEnablerAdded;
      InputDeviceManager.OnRemove += OnInputDeviceEnablerRemoved;

      // 현재 입력 장치에 따라 즉시 상태 업데이트
      var currentDevice = InputDeviceManager.Instance.CurrentInputDeviceType;
      var currentGamepad = InputDeviceManager.Instance.CurrentGamepadType;
      ProcessInputDeviceChange(currentDevice, currentGamepad);
    }

    private void OnDisable()
    {
      // 컴포넌트가 비활성화될 때 InputDeviceManager에서 이벤트 구독 해제
      InputDeviceManager.Instance.Remove.OnNext(this);
      InputDeviceManager.InputDeviceChanged -= OnInputDeviceChanged;
      InputDeviceManager.OnAdd -= OnInputDeviceEnablerAdded;
      InputDeviceManager.OnRemove -= OnInputDeviceEnablerRemoved;
    }

    // 입력 장치 변경을 처리하는 공통 메서드
    private void ProcessInputDeviceChange(InputDeviceType deviceType, GamepadType gamepadType)
    {
      // 입력 장치 타입이 일치하는지 확인
      bool active = (InputDeviceType == InputDeviceType.None || deviceType == InputDeviceType) &&
                   (GamepadType == GamepadType.None || gamepadType == GamepadType);

      // 다른 Enabler를 무시하지 않는 경우에만 우선순위 확인
      if (IsIgnoreOtherEnabler == false && InputDeviceManager.Instance.HasHigherPriorityEnabler(this))
      {
        active = false;
      }

      // 활성화 상태 설정
      SetEnable(active);
    }

    // 입력 장치가 변경될 때 호출되는 이벤트 핸들러
    private void OnInputDeviceChanged(InputDeviceType deviceType, GamepadType gamepadType)
    {
      ProcessInputDeviceChange(deviceType, gamepadType);
    }

    private void OnInputDeviceEnablerRemoved()
    {
      // Enabler가 제거될 때 현재 상태에 따라 활성화 상태 업데이트
      var currentDevice = InputDeviceManager.Instance.CurrentInputDeviceType;
      var currentGamepad = InputDeviceManager.Instance.CurrentGamepadType;
      ProcessInputDeviceChange(currentDevice, currentGamepad);
    }

    private void OnInputDeviceEnablerAdded()
    {
      // Enabler가 추가될 때 현재 상태에 따라 활성화 상태 업데이트
      var currentDevice = InputDeviceManager.Instance.CurrentInputDeviceType;
      var currentGamepad = InputDeviceManager.Instance.CurrentGamepadType;
      ProcessInputDeviceChange(currentDevice, currentGamepad);
    }

    private void SetEnable(bool isEnable)
    {
      foreach (var target in targetList)
      {
        // Destroyed or empty entries in the list are skipped rather than throwing.
        if (target == null)
        {
          continue;
        }

        target.SetActive(isEnable);
      }
    }
  }
}
