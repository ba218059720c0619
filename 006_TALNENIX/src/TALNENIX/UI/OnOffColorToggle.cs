/*
 * Shows the on/off state as a tint of TargetImage; Slider treats any value above zero as on, so
 * 0.01 is on and 0 is off.
 */
using Dradaria;
using UnityEngine;

namespace TALNENIX.UI
{
  public class OnOffColorToggle : OnOffToggle
  {
    public Color OnColor = Color.white;
    public Color OffColor = Color.grey;

    public override void Toggle(bool isOn)
    {
      IsOn.Value = isOn;
    }

    public override void Slider(float value)
    {
      IsOn.Value = value > 0;
    }

    protected override void UpdateImage(bool isOn)
    {
      D.Log($"UpdateImage: {isOn}");
      TargetImage.color = isOn ? OnColor : OffColor;
    }
  }
}
