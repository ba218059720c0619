/*
 * Formats a float with a composite format string, strips an optional substring, then writes the
 * result to the legacy Text, or to the TMP text only when no legacy Text is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FormattedValueText : MonoBehaviour
{
    [SerializeField] private Text text;
    [SerializeField] private TMP_Text tmpText;
    [SerializeField] private string format = "{0:0}";
    [SerializeField] private string removeString = "";

    public void UpdateDisplay(float value)
    {
        string formattedValue = string.Format(format, value);
        if (removeString != "")
        {
            formattedValue = formattedValue.Replace(removeString, "");
        }

        if (text != null)
        {
            text.text = formattedValue;
        }
        else if (tmpText != null)
        {
            tmpText.text = formattedValue;
        }
    }
}
