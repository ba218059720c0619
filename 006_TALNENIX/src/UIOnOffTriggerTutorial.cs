/*
 * Gates tutorial auto-play on whether a UI on/off variable's runtime clone matches the required
 * enable state. While enabled, change events for that variable are pushed into a subject whose
 * pipeline re-evaluates the state and caches it in _isConditionSatisfied, which IsValidToAutoPlay
 * reads. OnEnable seeds the cache, and OnDisable tears the pipeline down and clears it.
 */
using System;
using TALNENIX.Model;
using Welnoria;
using R3;
using UnityEngine;

public class UIOnOffTriggerTutorial : Tutorial
{
    public DataLibrary targetUiDataLibrary;
    public UIOnOffVariable targetUI;
    public bool requiredEnableState = true;

    private R3.Subject<bool> _runtimeStateSubject;
    private IDisposable _runtimeStateSubscription;
    private bool _isConditionSatisfied;

    private UIOnOffVariable RuntimeTarget => targetUI?.runtimeClone as UIOnOffVariable;

    protected override void OnEnable()
    {
        base.OnEnable();

        _runtimeStateSubject = new R3.Subject<bool>();
        // The pushed bool is ignored; Select re-reads the runtime variable, so IsEnable false with
        // requiredEnableState true caches false.
        _runtimeStateSubscription = _runtimeStateSubject.Select(_ => EvaluateOnOffState()).Subscribe(condition =>
        {
            _isConditionSatisfied = condition;
        });

        UIOnOffVariableChangeEvent.Register(OnUIOnOffVariableChanged);

        UIOnOffVariable runtimeTarget = RuntimeTarget;
        if (runtimeTarget != null)
        {
            _runtimeStateSubject.OnNext(runtimeTarget.IsEnable);
        }
        else
        {
            // With no runtime clone yet, evaluation still runs directly and stores false.
            _isConditionSatisfied = EvaluateOnOffState();
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UIOnOffVariableChangeEvent.Unregister(OnUIOnOffVariableChanged);

        _runtimeStateSubscription?.Dispose();
        _runtimeStateSubscription = null;

        _runtimeStateSubject?.Dispose();
        _runtimeStateSubject = null;

        _isConditionSatisfied = false;
    }

    public override bool IsValidToAutoPlay()
    {
        if (!base.IsValidToAutoPlay())
        {
            return false;
        }

        // A false cache is re-evaluated here; EvaluateOnOffState writes the field itself, so the
        // return below sees the fresh result.
        if (!_isConditionSatisfied)
        {
            EvaluateOnOffState();
        }

        return _isConditionSatisfied;
    }

    private bool EvaluateOnOffState()
    {
        if (targetUI == null)
        {
            _isConditionSatisfied = false;
            return false;
        }

        UIOnOffVariable runtimeVariable = RuntimeTarget;
        if (runtimeVariable == null)
        {
            _isConditionSatisfied = false;
            return false;
        }

        _isConditionSatisfied = runtimeVariable.IsEnable == requiredEnableState;
        return _isConditionSatisfied;
    }

    private void OnUIOnOffVariableChanged(UIOnOffVariable variable)
    {
        UIOnOffVariable runtimeVariable = RuntimeTarget;
        if (_runtimeStateSubject == null || runtimeVariable == null)
        {
            return;
        }

        // Only changes to this tutorial's own runtime variable are forwarded; events for other
        // variables are dropped.
        if (variable != runtimeVariable)
        {
            return;
        }

        _runtimeStateSubject.OnNext(variable.IsEnable);
    }
}
