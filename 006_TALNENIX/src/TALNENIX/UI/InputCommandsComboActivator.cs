/*
 * Tracks a fixed sequence of input actions and fires a completion when they are performed in
 * order, each within a time limit of the previous one. Enabling subscribes one performed handler
 * per distinct action reference and clears progress. Every press goes through OnActionPerformed,
 * which either advances the step index or resets it, and Update resets progress once the gap since
 * the last accepted step exceeds the timeout. Reaching the end resets progress, invokes the
 * UnityEvent and then the base trigger through InputPerform.
 */
using System;
using System.Collections.Generic;
using Dradaria;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

namespace TALNENIX.UI
{
  public class InputCommandsComboActivator : InputActionTrigger
  {
    [SerializeField]
    private List<InputActionReference> _comboSequence = new List<InputActionReference>();

    [SerializeField]
    private float _stepTimeout = 0.6f;

    [SerializeField]
    private bool _resetOnWrongInput = true;

    [SerializeField]
    private UnityEvent _onComboCompleted;

    /// <summary>
    /// Keyed by reference, so an action repeated in the sequence (A, B, A) gets one handler; that
    /// handler then compares it with whichever step is expected.
    /// </summary>
    private readonly Dictionary<InputActionReference, Action<InputAction.CallbackContext>> _performedHandlers = new Dictionary<InputActionReference, Action<InputAction.CallbackContext>>();

    private int _currentIndex;
    private float _lastStepTime;

    public event Action<int> ComboProgressed;

    public IReadOnlyList<InputActionReference> ComboSequence => _comboSequence;

    public UnityEvent OnComboCompleted => _onComboCompleted;

    public bool HasCombo => _comboSequence.Count > 0;

    protected override void OnEnable()
    {
      base.OnEnable();
      Subscribe();
      ResetProgress();
    }

    protected override void OnDisable()
    {
      Unsubscribe();
      ResetProgress();
      base.OnDisable();
    }

    private void Update()
    {
      if (!HasCombo || _currentIndex <= 0)
      {
        return;
      }

      // A timeout of zero or less turns expiry off, so partial progress is kept indefinitely.
      if (_stepTimeout <= 0f)
      {
        return;
      }

      // Uses unscaled time, so expiry still runs while the time scale is zero; with 0.6 s, a last
      // step at 10.0 is still valid at 10.6 and is reset after that.
      if (Time.unscaledTime - _lastStepTime <= _stepTimeout)
      {
        return;
      }

      D.Log(name + " InputCommandsComboActivator: 시간 초과로 콤보 진행 초기화");
      ResetProgress();
    }

    public void ResetProgress()
    {
      _currentIndex = 0;
      _lastStepTime = 0f;
      ComboProgressed?.Invoke(_currentIndex);
    }

    public void ForceComplete()
    {
      TriggerCompleted(default);
    }

    public void SetComboSequence(IList<InputActionReference> sequence)
    {
      // Handlers are tied to the old references, so they are removed before the list changes; a
      // null sequence leaves an empty combo.
      Unsubscribe();

      _comboSequence.Clear();
      if (sequence != null)
      {
        foreach (var reference in sequence)
        {
          _comboSequence.Add(reference);
        }
      }

      ResetProgress();

      // A disabled component only stores the list, and OnEnable subscribes later.
      if (!isActiveAndEnabled)
      {
        return;
      }

      Subscribe();
    }

    private void Subscribe()
    {
      foreach (var actionReference in _comboSequence)
      {
        if (actionReference == null)
        {
          continue;
        }

        var action = actionReference.action;
        if (action == null)
        {
          continue;
        }

        if (_performedHandlers.ContainsKey(actionReference))
        {
          continue;
        }

        // An action that is turned off never raises performed, so the activator turns it on
        // itself.
        if (!action.enabled)
        {
          action.Enable();
        }

        Action<InputAction.CallbackContext> handler = context => OnActionPerformed(actionReference, context);
        action.performed += handler;
        _performedHandlers.Add(actionReference, handler);
      }
    }

    private void Unsubscribe()
    {
      foreach (var pair in _performedHandlers)
      {
        var actionReference = pair.Key;
        var handler = pair.Value;

        if (actionReference == null)
        {
          continue;
        }

        var action = actionReference.action;
        if (action == null)
        {
          continue;
        }

        action.performed -= handler;
      }

      _performedHandlers.Clear();
    }

    private void OnActionPerformed(InputActionReference actionReference, InputAction.CallbackContext context)
    {
      if (!isActiveAndEnabled || !HasCombo)
      {
        return;
      }

      if (!Validate(true))
      {
        return;
      }

      // Brings an index past the end back to zero so the lookup below stays in range.
      if (_currentIndex >= _comboSequence.Count)
      {
        ResetProgress();
      }

      if (_comboSequence[_currentIndex] == actionReference)
      {
        Advance(context);
        return;
      }

      // With reset turned off, a wrong press is ignored and partial progress stays.
      if (!_resetOnWrongInput)
      {
        return;
      }

      ResetProgress();

      // The wrong press may start a new attempt: for A, B, C with A and B done, pressing A leaves
      // progress at 1 rather than 0.
      if (HasCombo && actionReference == _comboSequence[0])
      {
        _currentIndex = 1;
        _lastStepTime = Time.unscaledTime;
        ComboProgressed?.Invoke(_currentIndex);
      }
    }

    private void Advance(InputAction.CallbackContext context)
    {
      _currentIndex++;
      _lastStepTime = Time.unscaledTime;
      ComboProgressed?.Invoke(_currentIndex);

      if (_currentIndex < _comboSequence.Count)
      {
        return;
      }

      TriggerCompleted(context);
    }

    private void TriggerCompleted(InputAction.CallbackContext context)
    {
      // Progress is cleared before listeners run, so ComboProgressed reports the full count and
      // then 0; ForceComplete arrives here with a default context.
      ResetProgress();

      D.Log(name + " InputCommandsComboActivator: 콤보 입력 완료");
      _onComboCompleted?.Invoke();
      InputPerform(context);
    }
  }
}
