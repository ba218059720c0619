/*
 * Animates a loading message. Awake saves the label's original text, and each time the popup is
 * enabled a coroutine appends one, two or three dots in turn every half second of real time, so it
 * keeps moving even when the time scale is zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class WduLoadingPopup : BasePopup
  {
    public Text desc;

    private string msg;

    protected override void Awake()
    {
      base.Awake();
      msg = desc.text;
    }

    private IEnumerator Waiting()
    {
      string[] dots = new string[] { ".", "..", "..."};
      int i = 0;
      while (true)
      {
        // The index wraps with the modulo, so the fourth tick (i = 3) shows a single dot again.
        desc.text = $"{msg}{dots[i++ % dots.Length]}";
        yield return new WaitForSecondsRealtime(0.5f);
      }
    }

    protected void OnEnable()
    {
      StartCoroutine(Waiting());
    }
  }
}
