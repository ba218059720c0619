using DG.Tweening;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using Abu;
using TMPro;
using DG.DeExtensions;
using UnityEngine.Localization.Components;
using Dradaria;

/// <summary>
/// Singleton overlay that dims the screen and holds the hand, text and highlight shared by all
/// tasks.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class TutorialPanel : MMSingleton<TutorialPanel>
{
    private CanvasGroup _canvasGroup;
    public CanvasGroup CanvasGroup
    {
        get
        {
            return _canvasGroup;
        }
    }

    private Camera _camera;
    public Camera Camera
    {
        get
        {
            // Camera and Canvas are looked up lazily from the parents and cached; this needs
            // _canvasGroup, which is set in Awake.
            if (_camera == null)
            {
                _camera = _canvasGroup.GetComponentInParent<Camera>();
            }
            return _camera;
        }
    }

    private Canvas _canvas;
    public Canvas Canvas
    {
        get
        {
            if (_canvas == null)
            {
                _canvas = _canvasGroup.GetComponentInParent<Canvas>();
            }
            return _canvas;
        }
    }

    public TutorialFadeImage panel;
    public Button panelButton;

    public TutorialHand tutorialHand;
    public TutorialText tutorialText;
    public TutorialHighlighter tutorialHighlight;

    protected string _currentHandAnimParam = "";

    protected override void Awake()
    {
        base.Awake();
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Shows the panel
    /// </summary>
    public virtual void Show(float alpha)
    {
        if (panel)
        {
            // Only the dimming alpha changes here; the color channels are kept.
            panel.color = panel.color.SetAlpha(alpha);
        }
        TogglePanel(true);
    }

    /// <summary>
    /// Hides the panel
    /// </summary>
    public virtual void Hide()
    {
        TogglePanel(false);
    }

    /// <summary>
    /// Lets you drive active state and raycasts for the panel
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void TogglePanel(bool isShow)
    {
        if (panel)
        {
            panel.gameObject.SetActive(isShow);
        }

        //Raycasts block off all elements in the scene when active.
        if (_canvasGroup)
        {
            // While shown, the panel takes all input, so only elements the tutorial exposes can be
            // used.
            _canvasGroup.interactable = isShow;
            _canvasGroup.blocksRaycasts = isShow;
        }
    }

    /// <summary>
    /// Puts every part back to hidden at the origin; pass false to keep the dimming panel visible
    /// between steps.
    /// </summary>
    public virtual void Reset(bool hidePanel = true)
    {
        if (hidePanel)
        {
            TogglePanel(false);
        }

        if (tutorialHand)
        {
            // Turns off the last hand animation parameter before hiding the hand.
            SetHandAnimation(_currentHandAnimParam, false);
            ToggleHand(false);
            SetHandPosition(Vector3.zero);
        }

        if (tutorialText)
        {
            ToggleText(false);
            SetTextPosition(Vector3.zero);
        }
        
        if (tutorialHighlight)
        {
            ToggleHighlight(false);
            SetHighlightPosition(Vector3.zero);
        }

        // Reset highlighter button
        Button highlightButton = GetHighlightButton();
        if (highlightButton)
        {
            // Removes click listeners from earlier steps so they do not fire again in later ones.
            highlightButton.onClick.RemoveAllListeners();
        }
    }
    #region Hand
    /// <summary>
    /// Use this to show/hide the hand
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void ToggleHand(bool isShow)
    {
        if (tutorialHand)
        {
            tutorialHand.ToggleHand(isShow);
        }
    }

    /// <summary>
    /// Sets the local position, rotation and scale of the hand
    /// </summary>
    public virtual void SetHandTransform(Vector3 handLocalPosition, Vector3 handLocalRotation, Vector3 handLocalScale)
    {
        if (tutorialHand)
        {
            tutorialHand.SetHandTransform(handLocalPosition, handLocalRotation, handLocalScale);
        }
    }

    /// <summary>
    /// Moves the hand to a local position
    /// </summary>
    /// <param name="dest"></param>
    public virtual void SetHandPosition(Vector3 dest)
    {
        if (tutorialHand)
        {
            // This moves the hand root, while SetHandTransform moves the inner holder; both
            // offsets add up.
            tutorialHand.transform.localPosition = dest;
        }
    }


    /// <summary>
    /// Gets the local position of the hand
    /// </summary>
    public virtual Vector3 GetHandLocalPosition()
    {
        if (tutorialHand)
        {
            return tutorialHand.GetHandLocalPosition();
        }

        // Returns the origin when there is no hand.
        return new Vector3(0, 0, 0); ;
    }

    /// <summary>
    /// Set Hand animation on or off.
    /// </summary>
    /// <param name="paramName"></param>
    /// <param name="value"></param>
    public virtual void SetHandAnimation(string paramName, bool value)
    {
        if (tutorialHand)
        {
            tutorialHand.SetHandAnimation(paramName, value);
        }
    }


    #endregion

    #region Text
    /// <summary>
    /// Moves the text to a local position
    /// </summary>
    /// <param name="dest"></param>
    public virtual void SetTextPosition(Vector3 dest)
    {
        if (tutorialText)
        {
            tutorialText.transform.localPosition = dest;
        }
    }

    /// <summary>
    /// Gets the local position of the text
    /// </summary>
    public virtual Vector3 GetTextLocalPosition()
    {
        if (tutorialText)
        {
            return tutorialText.GetTextLocalPosition();
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Use this to show/hide the text
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void ToggleText(bool isShow)
    {
        if (tutorialText)
        {
            tutorialText.ToggleText(isShow);
        }
    }

    /// <summary>
    /// Sets the local position, rotation and size of the text
    /// </summary>
    public virtual void SetTextTransform(Vector3 textLocalPosition, Vector3 textLocalRotation, Vector2 textSize)
    {
        if (tutorialText)
        {
            tutorialText.SetTextTransform(textLocalPosition, textLocalRotation, textSize);
        }
    }

    public virtual void SetText(string text)
    {
        if (tutorialText)
        {
            tutorialText.SetText(text);
        }
    }

    public virtual void SetText(string text, Color color, Font font, int fontSize, TextAnchor alignment)
    {
        if (tutorialText)
        {
            tutorialText.SetText(text, color, font, fontSize, alignment);
        }
    }

    #endregion

    #region Highlight
    /// <summary>
    /// Use this to enable/disable the highlight
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void ToggleHighlight(bool isShow)
    {
        if (tutorialHighlight)
        {
            tutorialHighlight.ToggleHighlight(isShow);
        }
    }

    /// <summary>
    /// Gets the local position of the highlight
    /// </summary>
    public virtual Vector3 GetHighlightLocalPosition()
    {
        if (tutorialHighlight)
        {
            return tutorialHighlight.GetHighlightLocalPosition();
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Moves the highlight to a local position
    /// </summary>
    /// <param name="dest"></param>
    public virtual void SetHighlightPosition(Vector3 dest)
    {
        if (tutorialHighlight)
        {
            tutorialHighlight.transform.localPosition = dest;
        }
    }

    /// <summary>
    /// Sets the local position, rotation and size of the highlight
    /// </summary>
    public virtual void SetHighlightTransform(Vector3 highlightLocalPosition, Vector3 highlightLocalRotation, Vector2 highlightSize)
    {
        if (tutorialHighlight)
        {
            tutorialHighlight.SetHighlightTransform(highlightLocalPosition, highlightLocalRotation, highlightSize);
        }
    }

    /// <summary>
    /// Gets the Highlight button so you can attach onClick events
    /// </summary>
    /// <returns></returns>
    public virtual Button GetHighlightButton()
    {
        // Returns null when there is no highlighter, so callers must check.
        if (tutorialHighlight)
        {
            return tutorialHighlight.GetHighlightButton();
        }

        return null;
    }
    #endregion
}
