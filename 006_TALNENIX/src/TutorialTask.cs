/*
 * Runs tutorial tasks that start, update each frame, then complete or fail, and announce the
 * outcome through one static event. TutorialTask.DoStart runs Initialization, fails on a false
 * result, and otherwise either completes at once for script-triggered tasks or waits, optionally
 * with a timeout. The highlight task finds a target by path and points the panel's hand, text and
 * highlight at it, whether the target is UI or a world object. It wires the highlight button to
 * forward the click to a target button or toggle and then complete, and blocks other listed
 * controls until reset or disabled. It can open a page on start and open or close popups around
 * completion with real-time delays.
 */
using System.Collections;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using Dradaria;
using Dradaria.Network;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialShowHighlightTask : TutorialShowPanelTask
{
    /// <summary>
    /// Offset for the highlight. For UI targets it is added to the target's panel-space position;
    /// otherwise it is passed unchanged.
    /// </summary>
    public Vector3 highlightLocalPosition                  = Vector3.zero;
    public Vector3 highlightLocalRotation                  = Vector3.zero;
    /// <summary>
    /// Highlight size used for world targets; UI targets take their size from their own
    /// RectTransform.
    /// </summary>
    public Vector2 highlightSize                           = new(100f, 100f);
    public bool    clickHighlightToComplete                = true;
    /// <summary>
    /// Paths of a Button and a Toggle whose events the highlight click forwards. When a path is
    /// set, the object must exist and be active, or initialization fails.
    /// </summary>
    public string  onClickEventPath;
    public string  onToggleEventPath;
    public UnityEvent additionalClickEvent;
    public string  targetPath;
    /// <summary>
    /// When true, an inactive target makes Initialization return false, so DoStart fails the task.
    /// </summary>
    public bool    skipIfTargetInactive                    = false;
    public bool    handFollowTarget                        = true;
    public bool    textFollowTarget                        = true;
    public bool    handFollowOnUpdate                      = false;
    public bool    textFollowOnUpdate                      = false;
    /// <summary>
    /// Controls listed here are made non-interactable while the task runs and restored on Reset or
    /// disable. Paths that resolve to nothing only log a warning.
    /// </summary>
    public List<string> disableButtonPaths                 = new();
    public List<string> disableTogglePaths                 = new();
    public bool    doNotResetHighlightedObjectOnComplete   = false;
    /// <summary>
    /// When false, no target is looked up and _targetTF stays null. Hand and text then keep their
    /// configured positions, and the highlight is not moved at all.
    /// </summary>
    public bool    checkTarget                             = true;
    /// <summary>
    /// Decides whether DoComplete is registered first or last on the highlight click; see
    /// SetUpHighlight.
    /// </summary>
    public bool                 isSceneLoadingButton       = false;
    public PageType             targetPageTypeToOpen       = PageType.None;
    public float                popupOpenDelay             = 0f;
    public PopupType            targetPopupTypeToOpen      = PopupType.None;
    public float                popupCloseDelay            = 0f;
    public bool                 closeAllPopups             = false;
    public PopupType            targetPopupTypeToClose     = PopupType.None;
    protected Button.ButtonClickedEvent _targetButtonEvent;
    protected Toggle.ToggleEvent        _targetToggleEvent;
    protected WaitForSecondsRealtime _popupOpenDelayWFS;
    protected WaitForSecondsRealtime _popupCloseDelayWFS;
    protected Transform              _targetTF;
    protected List<Button> _disabledButtons = new List<Button>();
    protected List<Toggle> _disabledToggles = new List<Toggle>();
    
    /// <summary>
    /// Valid only with a non-null _targetTF; every caller checks it first.
    /// </summary>
    protected bool IsTargetUI => _targetTF.gameObject.layer == LayerMask.NameToLayer("UI");

    private Vector3 GetFollowTargetUIOffset()
    {
        // The target's world position expressed in the panel's local space, so a panel child
        // placed at this value sits on the target.
        return TutorialPanel.Instance.transform.InverseTransformPoint(_targetTF.position);
    }

    private Vector3 GetFollowTargetUIPosition()
    {
        // Projects a world target to canvas-centred coordinates. Only the main camera's position
        // is copied to the panel camera. The viewport point (0..1) is scaled by the canvas size
        // and shifted so the centre is zero, and depth is dropped. With a 1920x1080 canvas,
        // viewport (0.5, 0.5) gives (0, 0) and viewport (1, 0) gives (960, -540).
        Camera worldCamera = TutorialPanel.Instance.Camera;
        worldCamera.transform.position        = Camera.main.transform.position;
        Vector3   viewportPosition            = worldCamera.WorldToViewportPoint(_targetTF.position);
        RectTransform canvasTransform         = TutorialPanel.Instance.Canvas.GetComponent<RectTransform>();
        Vector3       calculatedLocalPosition = new Vector2(viewportPosition.x * canvasTransform.sizeDelta.x - canvasTransform.sizeDelta.x * 0.5f,
                                                            viewportPosition.y * canvasTransform.sizeDelta.y - canvasTransform.sizeDelta.y * 0.5f);
        return calculatedLocalPosition;
    }

    protected override bool Initialization()
    {
        // The page opens before any check, so it stays open even when initialization then fails.
        OpenPageProcess();
        _targetTF = null;
        if (checkTarget)
        {
            if (string.IsNullOrEmpty(targetPath)) return false;

            _targetTF = targetPath.GetTransformByPath();
            if (_targetTF == null)
            {
                MMDebug.DebugLogTime($"{targetPath} not found");
                return false;
            }

            if (skipIfTargetInactive && !_targetTF.gameObject.activeInHierarchy) return false;
        }

        _targetButtonEvent = null;
        if (!string.IsNullOrEmpty(onClickEventPath))
        {
            Button targetButton = onClickEventPath.GetComponentByPath<Button>();
            // A button that is found but inactive counts as missing.
            if (targetButton && targetButton.gameObject.activeInHierarchy)
            {
                _targetButtonEvent = targetButton.onClick;
            }
            else
            {
                MMDebug.DebugLogTime($"button {onClickEventPath} not found");
                return false;
            }
        }
        
        _targetToggleEvent = null;
        if (!string.IsNullOrEmpty(onToggleEventPath))
        {
            Toggle targetToggle = onToggleEventPath.GetComponentByPath<Toggle>();
            if (targetToggle && targetToggle.gameObject.activeInHierarchy)
            {
                _targetToggleEvent = targetToggle.onValueChanged;
            }
            else
            {
                MMDebug.DebugLogTime($"toggle button {onToggleEventPath} not found");
                return false;
            }
        }

        // Blocking happens only after all checks pass, so a failed start leaves other controls
        // untouched.
        DisableClickableObjects();
        return base.Initialization();
    }

    protected virtual void DisableClickableObjects()
    {
        for (int i = 0, n = disableButtonPaths.Count; i < n; i++)
        {
            Button btn = disableButtonPaths[i].GetComponentByPath<Button>();
            if (btn == null)
            {
                D.Warn($"{name}:{GetType()}:Init - Disable collider not found, disableButtonPaths={disableButtonPaths[i]}");
                continue;
            }
            btn.interactable = false;
            // Recorded so RestoreClickableObjects re-enables exactly these. A path listed twice
            // adds the control twice, which restoring tolerates.
            _disabledButtons.Add(btn);
        }

        for (int i = 0, n = disableTogglePaths.Count; i < n; i++)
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
        foreach (Button btn in _disabledButtons)
        {
            // Skips controls destroyed since they were disabled.
            if (btn != null)
            {
                btn.interactable = true;
            }
        }
        // Cleared so a second restore does nothing and a later start can refill the list.
        _disabledButtons.Clear();
        
        foreach (Toggle toggle in _disabledToggles)
        {
            if (toggle != null)
            {
                toggle.interactable = true;
            }
        }
        _disabledToggles.Clear();
    }

    protected override void DoUpdate()
    {
        // Runs each frame while started and not completed. The highlight always tracks the target,
        // but hand and text do so only when their on-update flags are also set.
        // TutorialTask.DoUpdate is not called, so the hero animator bool is not set here.
        if (showHand && handFollowTarget && handFollowOnUpdate) RepositionHand();
        if (showText && textFollowTarget && textFollowOnUpdate) RepositionText();
        RepositionHighlight();
    }

    public override void DoComplete()
    {
        // Replaces the base completion rather than extending it, adding panel hiding and the popup
        // steps.
        if (_isCompleted) return;

        if (!doNotHidePanelOnComplete) TutorialPanel.Instance.Reset(false);
        _isCompleted   = true;
        _completeTime  = NetworkService.Instance.NowUnixSecond;
        completeTaskFeedback?.PlayFeedbacks();

        // Any positive delay moves the popup steps and the Complete event into the coroutine. With
        // no delays they run immediately in the same order.
        if (minWaitCompleteSeconds > 0f || popupCloseDelay > 0f || popupOpenDelay > 0f)
        {
            StartCoroutine(WaitMinSecondsAndCompleteRoutine());
        }
        else
        {
            OpenPopupProcess();
            ClosePopupProcess();
            gameObject.SetActive(false);
            TutorialTaskEvent.Trigger(TutorialTaskEventTypes.Complete, this);
        }
    }

    protected override void SetUpTutorialPanel()
    {
        base.SetUpTutorialPanel();
        RepositionHand();
        RepositionText();
        SetUpHighlight();
    }

    protected virtual void RepositionHand()
    {
        if (showHand)
        {
            // For a UI target, the hand sits at the target plus the offset, in panel space. For a
            // world target, the hand position comes from the canvas-centred projection, and the
            // offset is passed unchanged to SetHandTransform.
            Vector3 localPosition = handLocalPosition;
            if (handFollowTarget && _targetTF)
            {
                if (IsTargetUI) {
                    localPosition = GetFollowTargetUIOffset() + handLocalPosition;
                }
                else {
                    TutorialPanel.Instance.SetHandPosition(GetFollowTargetUIPosition());
                }
            }
            TutorialPanel.Instance.SetHandTransform(localPosition, handLocalRotation, handLocalScale);
        }
    }

    protected virtual void RepositionText()
    {
        if (showText)
        {
            Vector3 localPosition = textLocalPosition;
            if (textFollowTarget && _targetTF)
            {
                if (IsTargetUI) {
                    localPosition = GetFollowTargetUIOffset() + textLocalPosition;
                }
                else {
                    TutorialPanel.Instance.SetTextPosition(GetFollowTargetUIPosition());
                }
            }
            TutorialPanel.Instance.SetTextTransform(localPosition, textLocalRotation, textSize);
        }
    }

    protected virtual void RepositionHighlight()
    {
        if (_targetTF)
        {
            Vector3 localPosition = highlightLocalPosition;
            if (IsTargetUI) {
                localPosition = GetFollowTargetUIOffset() + highlightLocalPosition;
                var tfRect = _targetTF.gameObject.GetComponent<RectTransform>();
                // The highlight matches the target's on-screen size, sizeDelta times local scale.
                // For example, 200x80 at scale (1.5, 1) gives 300x80.
                TutorialPanel.Instance.SetHighlightTransform(localPosition, highlightLocalRotation, tfRect.sizeDelta * (Vector2)tfRect.localScale);
            }
            else {
                TutorialPanel.Instance.SetHighlightPosition(GetFollowTargetUIPosition());
                TutorialPanel.Instance.SetHighlightTransform(localPosition, highlightLocalRotation, highlightSize);
            }
        }
    }

    protected virtual void SetUpHighlight()
    {
        RepositionHighlight();

        if (clickHighlightToComplete)
        {
            // Listeners run in the order added. A scene-loading button registers DoComplete first,
            // so the task completes before the forwarded clicks run. Otherwise DoComplete is added
            // last, after the target button, the toggle (always sent true) and the additional
            // event.
            Button highlightButton = TutorialPanel.Instance.GetHighlightButton();
            if (highlightButton)
            {
                if (isSceneLoadingButton)
                {
                    highlightButton.onClick.AddListenerOnce(DoComplete);
                }
                if (_targetButtonEvent != null)
                {
                    highlightButton.onClick.AddListenerOnce(_targetButtonEvent.Invoke);
                }
                if (_targetToggleEvent != null)
                {
                    highlightButton.onClick.AddListenerOnce(() => _targetToggleEvent.Invoke(true));
                }
                if (additionalClickEvent != null)
                {
                    highlightButton.onClick.AddListenerOnce(additionalClickEvent.Invoke);
                }
                if (!isSceneLoadingButton)
                {
                    highlightButton.onClick.AddListenerOnce(DoComplete);
                }
                // The highlight stays unclickable until timeBeforeClickable real seconds have
                // passed.
                if (timeBeforeClickable > 0f)
                {
                    highlightButton.interactable = false;
                    StartCoroutine(SetButtonInteractableDelayed(highlightButton, timeBeforeClickable));
                }
            }
        }
    }

    protected virtual void OpenPageProcess()
    {
        if (targetPageTypeToOpen != PageType.None)
        {
            PageContainer.Instance.ShowPage(targetPageTypeToOpen);
        }
    }

    protected virtual void OpenPopupProcess()
    {
        if (targetPopupTypeToOpen != PopupType.None)
        {
            PopupManager.OpenPopup(targetPopupTypeToOpen, null);
        }
    }

    protected virtual void ClosePopupProcess()
    {
        if (closeAllPopups)
        {
            PopupManager.CloseAllPopup(PopupType.None);
        }
        if (targetPopupTypeToClose != PopupType.None)
        {
            PopupManager.ClosePopup(targetPopupTypeToClose);
        }
    }

    protected override IEnumerator WaitMinSecondsAndCompleteRoutine()
    {
        // The delays add up. With an open delay of 0.5, a close delay of 1 and a minimum wait of
        // 2, the popup opens at 0.5 s, closes at 1.5 s and the Complete event fires at 3.5 s, all
        // in unscaled time.
        if (popupOpenDelay > 0f)
        {
            yield return _popupOpenDelayWFS;
        }
        OpenPopupProcess();
        if (popupCloseDelay > 0f)
        {
            yield return _popupCloseDelayWFS;
        }
        ClosePopupProcess();
        if (minWaitCompleteSeconds > 0f)
        {
            yield return _minCompleteWFS;
        }
        gameObject.SetActive(false);
        TutorialTaskEvent.Trigger(TutorialTaskEventTypes.Complete, this);
    }

    /// <summary>
    /// Re-enables the blocked controls, then either keeps the highlight showing or resets the whole
    /// panel, and drops the forwarded events.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        RestoreClickableObjects();
        if (doNotResetHighlightedObjectOnComplete)
            TutorialPanel.Instance.ToggleHighlight(true);
        else
            TutorialPanel.Instance.Reset(true);

        _targetButtonEvent = null;
        _targetToggleEvent = null;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The waits are built from the delay fields on each enable, so changed delays take effect
        // on the next enable.
        _popupOpenDelayWFS   = new WaitForSecondsRealtime(popupOpenDelay);
        _popupCloseDelayWFS  = new WaitForSecondsRealtime(popupCloseDelay);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Completion, failure and any other deactivation all disable the object, so restoring here
        // covers every exit.
        RestoreClickableObjects();
    }
}

public struct TutorialTaskEvent
{
    /// <summary>
    /// Holds only static members; one shared event carries the Complete or Failed outcome of every
    /// task.
    /// </summary>
    public delegate void Delegate(TutorialTaskEventTypes eventType, TutorialTask task);

    private static event Delegate OnEvent;

    /// <summary>
    /// Clears subscribers at the start of each play session, so handlers from an earlier session do
    /// not survive when domain reload is skipped.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void RuntimeInitialization()
    {
        OnEvent = null;
    }

    public static void Register(Delegate callback)
    {
        OnEvent += callback;
    }

    public static void Unregister(Delegate callback)
    {
        OnEvent -= callback;
    }

    public static void Trigger(TutorialTaskEventTypes eventType, TutorialTask task)
    {
        // Does nothing when no callback is registered.
        OnEvent?.Invoke(eventType, task);
    }
}

public class TutorialTask : MonoBehaviour
{
    /// <summary>
    /// Script makes DoStart complete the task at once. Any other value leaves completion to later
    /// DoComplete calls or the timeout.
    /// </summary>
    public TutorialCompleteTrigger completeTrigger = TutorialCompleteTrigger.Script;
    public bool completeTutorialIfTimeout = false;
    /// <summary>
    /// Real-time seconds before auto-completion. Used only when completeTutorialIfTimeout is set
    /// and the trigger is not Script.
    /// </summary>
    public long timeoutSeconds;
    public float minWaitCompleteSeconds;
    public string animatorParam = "";
    public Tutorial associatedTutorial;
    public MMF_Player startTaskFeedback;
    public MMF_Player failTaskFeedback;
    public MMF_Player completeTaskFeedback;

    protected bool _isStarted;
    protected bool _isCompleted;
    /// <summary>
    /// Stays -1 until the task starts or finishes; then holds network time in Unix seconds.
    /// </summary>
    protected long _startedTime  = -1;
    protected long _completeTime = -1;
    protected WaitForSecondsRealtime _minCompleteWFS;

    public long StartedTime => _startedTime;
    public long CompleteTime => _completeTime;

    protected Character Hero => HeroManager.Instance.Hero;

    protected virtual bool Initialization()
    {
        _isCompleted = false;
        return true;
    }

    protected virtual void Update()
    {
        // Once completed or failed, no per-frame work runs, even while a minimum-wait coroutine
        // keeps the object active.
        if (_isCompleted) return;

        if (_isStarted)
        {
            DoUpdate();
        }
    }

    public virtual void DoStart()
    {
        // Initialization runs before the started check. Calling DoStart again on a started task
        // therefore re-runs it, which resets _isCompleted, and then returns.
        if (!Initialization())
        {
            DoFail();
            return;
        }

        if (_isStarted) return;

        gameObject.SetActive(true);
        _isStarted    = true;
        _startedTime  = NetworkService.Instance.NowUnixSecond;
        // Script-triggered tasks complete within this call, so the start feedback is not played
        // for them.
        if (completeTrigger == TutorialCompleteTrigger.Script)
        {
            DoComplete();
        }
        else
        {
            if (completeTutorialIfTimeout)
            {
                StartCoroutine(WaitAndCompleteRoutine());
            }
            startTaskFeedback?.PlayFeedbacks();
        }
    }

    protected virtual void DoUpdate()
    {
        if (animatorParam.Length > 0 && Hero)
        {
            Hero._animator.UpdateAnimatorBool(animatorParam, true);
        }
    }

    public virtual void DoComplete()
    {
        // This guard makes completion and failure one-shot and mutually exclusive.
        if (_isCompleted) return;
        
        _isCompleted   = true;
        _completeTime  = NetworkService.Instance.NowUnixSecond;
        completeTaskFeedback?.PlayFeedbacks();
        // With a minimum wait, the object stays active and the Complete event is delayed.
        // Disabling the object meanwhile stops the coroutine, and the event never fires.
        if (minWaitCompleteSeconds > 0f)
        {
            StartCoroutine(WaitMinSecondsAndCompleteRoutine());
        }
        else
        {
            gameObject.SetActive(false);
            TutorialTaskEvent.Trigger(TutorialTaskEventTypes.Complete, this);
        }
    }

    /// <summary>
    /// Fails immediately, with no minimum wait.
    /// </summary>
    protected virtual void DoFail()
    {
        if (_isCompleted) return;
        
        _isCompleted   = true;
        _completeTime  = NetworkService.Instance.NowUnixSecond;
        failTaskFeedback?.PlayFeedbacks();
        gameObject.SetActive(false);
        TutorialTaskEvent.Trigger(TutorialTaskEventTypes.Failed, this);
    }

    public virtual void Reset()
    {
        TutorialPanel.Instance.Reset(true);
    }

    protected virtual IEnumerator WaitAndCompleteRoutine()
    {
        // timeoutSeconds is converted from long to float here.
        yield return new WaitForSecondsRealtime(timeoutSeconds);
        DoComplete();
    }

    protected virtual IEnumerator WaitMinSecondsAndCompleteRoutine()
    {
        yield return _minCompleteWFS;
        gameObject.SetActive(false);
        TutorialTaskEvent.Trigger(TutorialTaskEventTypes.Complete, this);
    }

    protected virtual void OnEnable()
    {
        _minCompleteWFS = new WaitForSecondsRealtime(minWaitCompleteSeconds);
    }

    protected virtual void OnDisable()
    {
        // Cancels any pending timeout or delayed-completion coroutine.
        StopAllCoroutines();
    }
}
