using System.Collections;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

/// <summary>
/// Tutorial step shown on the shared TutorialPanel: the dimmed panel, and optionally the hand and
/// a localized text. Subclasses place them in SetUpTutorialPanel.
/// </summary>
public class TutorialShowPanelTask : TutorialTask
{
    public float   panelAlpha                = 0.7f;
    public bool    showHand                  = true;
    public Vector3 handLocalPosition         = Vector3.zero;
    public Vector3 handLocalRotation         = Vector3.zero;
    public Vector3 handLocalScale            = Vector3.one;
    public bool    showText                  = true;
    public LocalizedString text;
    public Vector3 textLocalPosition         = Vector3.zero;
    public Vector3 textLocalRotation         = Vector3.zero;
    public Vector2 textSize                  = new(400f, 200f);
    public bool    doNotHidePanelOnComplete  = false;
    public float   timeBeforeClickable       = 0f;

    /// <summary>
    /// The panel is set up after a successful start check and before the task can complete.
    /// </summary>
    protected override bool Initialization()
    {
        SetUpTutorialPanel();
        return base.Initialization();
    }

    protected virtual void SetUpTutorialPanel()
    {
        TutorialPanel.Instance.Show(panelAlpha);
        TutorialPanel.Instance.ToggleHand(showHand);
        TutorialPanel.Instance.ToggleText(showText);
        if (showText)
        {
            TutorialPanel.Instance.SetText(text == null || text.IsEmpty ? "" : text.GetLocalizedString());
        }
    }

    /// <summary>
    /// Keeps the dimmed panel but clears the hand, text and highlight, unless told to leave them.
    /// </summary>
    public override void DoComplete()
    {
        if (!_isCompleted && !doNotHidePanelOnComplete) TutorialPanel.Instance.Reset(false);
        base.DoComplete();
    }

    protected virtual IEnumerator SetButtonInteractableDelayed(Button button, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (button) button.interactable = true;
    }
}
