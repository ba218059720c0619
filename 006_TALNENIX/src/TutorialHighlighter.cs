using Abu;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Highlight over a target area, with a button that tasks can attach click handlers to.
/// </summary>
public class TutorialHighlighter : MonoBehaviour
{
    public RectTransform highlightHolder;
    public TutorialHighlight highlight;
    public Button button;

    public virtual Button GetHighlightButton()
    {
        return button;
    }

    /// <summary>
    /// Use this to enable/disable the highlight
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void ToggleHighlight(bool isShow)
    {
        // Toggles only the highlight component; the holder object stays active.
        highlight.enabled = isShow;
    }

    /// <summary>
    /// Gets the local position of this highlighter
    /// </summary>
    public Vector3 GetHighlightLocalPosition()
    {
        return transform.localPosition;
    }

    /// <summary>
    /// Enables the highlight and sets its local position, rotation and size
    /// </summary>
    public virtual void SetHighlightTransform(Vector3 highlightLocalPosition, Vector3 highlightLocalRotation, Vector2 highlightSize)
    {
        // Setting the transform also turns the highlight on, so no separate toggle call is needed.
        highlight.enabled = true;
        highlightHolder.localPosition = highlightLocalPosition;
        highlightHolder.localRotation = Quaternion.Euler(highlightLocalRotation);
        highlightHolder.sizeDelta = highlightSize;

        // Make sure it's on top of everything so you can see it.
        highlightHolder.SetAsLastSibling();
    }
}
