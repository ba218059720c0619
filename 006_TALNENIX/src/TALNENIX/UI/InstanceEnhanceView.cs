/*
 * Fills whichever of the icon, title, description and value widgets are assigned from one
 * enhancement entry; any widget left unassigned is skipped.
 */
using TALNENIX.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class InstanceEnhanceView : MonoBehaviour
  {
    public Image IconImage;
    public Text EnhanceTitle;
    public Text EnhanceDesc;
    public TMP_Text valueText;

    public void Draw(InstanceEnhanceData data)
    {
      if (IconImage)
      {
        IconImage.sprite = data.Icon;
      }

      if (EnhanceTitle)
      {
        EnhanceTitle.text = data.Title.GetLocalizedString();
      }

      if(EnhanceDesc)
      {
        EnhanceDesc.text = data.Desc.GetLocalizedString();
      }

      if(valueText)
      {
        // Value is treated as a fraction and rounded to a whole percent, so 0.256 is shown as
        // "26%".
        valueText.text = (data.Value * 100f).ToString("F0") + "%";
      }
    }
  }
}
