using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hint text box; the font set in the scene is kept so a style with a null font can fall back to
/// it.
/// </summary>
public class TutorialText : MonoBehaviour
{
    public RectTransform textHolder;
    public Text contentText;

    public Font _defaultFont = null;

    protected virtual void Awake()
    {
        // Stored before any SetText call can replace the font.
        _defaultFont = contentText.font;
    }

    /// <summary>
    /// Use this to show/hide the text
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void ToggleText(bool isShow)
    {
        textHolder.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Gets the local position of this text
    /// </summary>
    public Vector3 GetTextLocalPosition()
    {
        return transform.localPosition;
    }


    /// <summary>
    /// Shows the text and sets its local position, rotation and size
    /// </summary>
    public virtual void SetTextTransform(Vector3 textLocalPosition, Vector3 textLocalRotation, Vector2 textSize)
    {
        // Setting the transform also shows the text.
        textHolder.gameObject.SetActive(true);
        textHolder.localPosition = textLocalPosition;
        textHolder.localRotation = Quaternion.Euler(textLocalRotation);
        textHolder.sizeDelta = textSize;

        // Make sure it's on top of everything so you can see it.
        textHolder.SetAsLastSibling();
    }

    public virtual void SetText(string text)
    {
        contentText.text = text;
    }

    public virtual void SetText(string text, Color color, Font font, int fontSize, TextAnchor alignment)
    {
        contentText.text = text;
        contentText.color = color;
        contentText.alignment = alignment;
        // A null font means the default font, not the font currently in use.
        if (font != null)
        {
            contentText.font = font;
        }
        else
        {
            contentText.font = _defaultFont;
        }
        contentText.fontSize = fontSize;

        // Empty or null text hides the box, so a blank bubble is never shown.
        if(string.IsNullOrEmpty(text))
        {
            textHolder.gameObject.SetActive(false);
        }
    }
}
