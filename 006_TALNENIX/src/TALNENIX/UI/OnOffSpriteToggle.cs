/*
 * Shows the on/off state as TargetImage's sprite; Slider treats any value above zero as on, so
 * 0.01 is on and 0 is off.
 */
using Dradaria;
using UnityEngine;

namespace TALNENIX.UI
{
  public class OnOffSpriteToggle : OnOffToggle
  {
    public Sprite OnSprite;
    public Sprite OffSprite;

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
      TargetImage.sprite = isOn ? OnSprite : OffSprite;
    }
  }
}
