/*
 * Auto-plays a tutorial only when its data exists and is not complete, a techtree resource's
 * runtime value passes a comparison against conditionValue, and, if enabled, a target popup and
 * page are in the awaited open or closed state. The popup and page checks each apply only when
 * their wait flag is set, and a None type or a missing instance counts as satisfied.
 */
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using Welnoria;
using Welnoria.Techtree;
using MoreMountains.Tools;
using UnityEngine;

public class UnlockPointConditionalTutorial : Tutorial
{
    public enum ComparisonModes { StrictlyLowerThan, LowerThan, Equals, GreaterThan, StrictlyGreaterThan }
    public enum PopupState { Open, Close }
    public enum PageState { Open, Close }

    public DataLibrary conditionLibrary;
    public TechtreeResources conditionData;
    public ComparisonModes comparisonMode;
    public int conditionValue;

    public PopupType targetPopupType;
    public PopupState waitPopupStateFor = PopupState.Open;
    public bool isWaitPopupState = false;

    public PageType targetPageType;
    public PageState waitPageStateFor = PageState.Open;
    public bool isWaitPageState = false;

    public override bool IsValidToAutoPlay()
    {
        TutorialData data = tutorialData.runtimeClone as TutorialData;
        if (data == null)
        {
            return false; // No tutorial data available
        }

        if (data.isComplete)
        {
            return false; // Tutorial has already been completed
        }

        // The resource comparison is always evaluated; the popup and page checks can only narrow
        // the result further.
        bool isValid = EvaluateCondition();

        if (isWaitPopupState)
        {
            isValid = isValid && CheckTargetPopupState();
        }

        if (isWaitPageState)
        {
            isValid = isValid && CheckTargetPageState();
        }

        return isValid;
    }

    protected virtual bool CheckTargetPageState()
    {
        // PageType.None or a page the container cannot supply passes, so a missing page does not
        // block auto-play.
        if (targetPageType == PageType.None)
        {
            return true;
        }

        BasePage page = MMSingleton<PageContainer>.Instance.GetPage(targetPageType);
        if (!page)
        {
            return true;
        }

        if (page.IsOpen && waitPageStateFor == PageState.Open)
        {
            return true;
        }

        if (!page.IsOpen && waitPageStateFor == PageState.Close)
        {
            return true;
        }

        return false;
    }

    protected virtual bool CheckTargetPopupState()
    {
        if (targetPopupType == PopupType.None)
        {
            return true;
        }

        // Mirrors the page check: None or a missing popup passes, otherwise IsOpen must match
        // waitPopupStateFor.
        BasePopup popup = PopupManager.GetPopup(targetPopupType);
        if (!popup)
        {
            return true;
        }

        if (popup.IsOpen && waitPopupStateFor == PopupState.Open)
        {
            return true;
        }

        if (!popup.IsOpen && waitPopupStateFor == PopupState.Close)
        {
            return true;
        }

        return false;
    }

    protected virtual bool EvaluateCondition()
    {
        if (conditionData == null)
        {
            return false; // No condition data available
        }
        int value = (conditionData.runtimeClone as TechtreeResources).value;
        // With value 5 and conditionValue 5, LowerThan, Equals and GreaterThan are true while both
        // strict modes are false; GreaterThan accepts equality because it compares with >=.
        if (comparisonMode == ComparisonModes.StrictlyLowerThan)
        {
            return value < conditionValue;
        }
        else if (comparisonMode == ComparisonModes.LowerThan)
        {
            return value <= conditionValue;
        }
        else if (comparisonMode == ComparisonModes.Equals)
        {
            return value == conditionValue;
        }
        else if (comparisonMode == ComparisonModes.GreaterThan)
        {
            return value >= conditionValue;
        }
        else if (comparisonMode == ComparisonModes.StrictlyGreaterThan)
        {
            return value > conditionValue;
        }
        // Reached only by a mode value outside the five enum members.
        return false;
    }


}
