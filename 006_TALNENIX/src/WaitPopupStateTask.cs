/*
 * Tutorial task that finishes once a chosen popup reaches an awaited open or closed state, while
 * locking listed buttons and toggles. On initialization it either first waits for the popup to
 * open or starts polling right away, then disables the clickable objects found by path. Polling
 * calls CheckPopupState every second after a minWaitTimeToCheck delay until the state matches and
 * DoComplete runs. Reset and OnDisable restore the locked objects, and Reset also cancels polling
 * and resets the shared TutorialPanel.
 */
using System.Collections;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.UI;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

public class WaitPopupStateTask : TutorialTask
{
    public enum PopupState { Open, Close }
    public float minWaitTimeToCheck = 1.0f;
    public PopupType targetPopupType;
    public PopupState waitStateFor = PopupState.Open;
    /// <summary>
    /// When true, a closed popup is awaited until it opens before polling begins, which lets a
    /// Close wait see the popup open first.
    /// </summary>
    public bool waitTargetPopupOpenFirst = true;
    public List<string> disableButtonPaths = new List<string>();
    public List<string> disableTogglePaths = new List<string>();
    protected List<Button> _disabledButtons = new List<Button>();
    protected List<Toggle> _disabledToggles = new List<Toggle>();

    protected override bool Initialization()
    {
        if (waitTargetPopupOpenFirst)
        {
            StartCoroutine(WaitTargetPopupOpenRoutine());
        }
        else
        {
            // InvokeRepeating finds the method by name, so CheckPopupState must keep that name;
            // with minWaitTimeToCheck 1.0 the first check runs after 1 s, then every 1 s.
            InvokeRepeating("CheckPopupState", minWaitTimeToCheck, 1.0f);
        }

        DisableClickableObjects();
        return base.Initialization();
    }

    protected virtual void DisableClickableObjects()
    {
        for (int i = 0, count = disableButtonPaths.Count; i < count; i++)
        {
            // Paths that resolve to no component are logged and skipped, so only objects actually
            // disabled are recorded for restoring.
            Button button = disableButtonPaths[i].GetComponentByPath<Button>();
            if (button == null)
            {
                D.Warn($"{name}:{GetType()}:Init - Disable collider not found, disableButtonPaths={disableButtonPaths[i]}");
                continue;
            }

            button.interactable = false;
            _disabledButtons.Add(button);
        }

        for (int i = 0, count = disableTogglePaths.Count; i < count; i++)
        {
            Toggle toggle = disableTogglePaths[i].GetComponentByPath<Toggle>();
            if (toggle == null)
            {
                D.Warn($"{name}:{GetType()}:Init - Disable collider not found, disableButtonPaths={disableTogglePaths[i]}");
                continue;
            }
            toggle.interactable = false;
            _disabledToggles.Add(toggle);
        }
    }

    protected virtual void RestoreClickableObjects()
    {
        foreach (Button disabledButton in _disabledButtons)
        {
            // Skips objects destroyed since they were disabled; clearing the lists afterwards
            // makes a second restore, from Reset then OnDisable, do nothing.
            if (disabledButton != null)
            {
                disabledButton.interactable = true;
            }
        }
        _disabledButtons.Clear();

        foreach (Toggle disabledToggle in _disabledToggles)
        {
            if (disabledToggle != null)
            {
                disabledToggle.interactable = true;
            }
        }
        _disabledToggles.Clear();
    }

    protected virtual IEnumerator WaitTargetPopupOpenRoutine()
    {
        // With no popup type, a missing popup or one already open, polling is started at once.
        if (targetPopupType == PopupType.None)
        {
            InvokeRepeating("CheckPopupState", minWaitTimeToCheck, 1.0f);
            yield break;
        }

        BasePopup popup = PopupManager.GetPopup(targetPopupType);
        if (!popup)
        {
            InvokeRepeating("CheckPopupState", minWaitTimeToCheck, 1.0f);
            yield break;
        }

        if (popup.IsOpen)
        {
            InvokeRepeating("CheckPopupState", minWaitTimeToCheck, 1.0f);
            yield break;
        }

        // Checks once per frame until the popup opens; if it never opens, polling never starts.
        while (!popup.IsOpen)
        {
            yield return null;
        }
        InvokeRepeating("CheckPopupState", minWaitTimeToCheck, 1.0f);
    }

    protected virtual void CheckPopupState()
    {
        // No popup type or a missing popup completes at once; otherwise the task completes only
        // when IsOpen matches waitStateFor and keeps polling on a mismatch.
        if (targetPopupType == PopupType.None)
        {
            DoComplete();
            return;
        }

        BasePopup popup = PopupManager.GetPopup(targetPopupType);
        if (!popup)
        {
            DoComplete();
            return;
        }

        if (popup.IsOpen && waitStateFor == PopupState.Open)
        {
            DoComplete();
            return;
        }

        if (!popup.IsOpen && waitStateFor == PopupState.Close)
        {
            DoComplete();
            return;
        }
    }

    public override void Reset()
    {
        RestoreClickableObjects();
        CancelInvoke();
        MMSingleton<TutorialPanel>.Instance.Reset();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RestoreClickableObjects();
    }
}
