/*
 * Cycles a Text through localized messages. Each message fades in and stays for messageDuration,
 * then fades out, and after transitionTime the next one appears, wrapping to the first after the
 * last. Enabling rebuilds the cached waits and starts the loop, and each step schedules the next
 * through AutoNextText.
 */
using System.Collections;
using System.Collections.Generic;
using TALNENIX.Manager;
using Welnoria;
using Welnoria.Localization;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class LoopText : MonoBehaviour
  {
    public DataLibrary dataLibrary;
    public List<UILocalization> loopTexts;
    public Text textToLoop;

    public float fadeDuration = 0.2f;
    public float transitionTime = 0.2f;
    public float messageDuration = 3f;

    protected bool _playing;
    protected int _currentIndex;
    protected WaitForSeconds _transitionTimeWFS;
    protected WaitForSeconds _messageDurationWFS;

    public virtual void Play()
    {
      // Running steps and fades are stopped first; if the loop is already marked playing, the call
      // ends there without starting a new step.
      StopAllCoroutines();
      if (_playing)
      {
        return;
      }
      if (!_playing)
      {
        _playing = true;
      }

      StartCoroutine(PlayNextText());
    }

    public virtual IEnumerator PlayNextText()
    {
      if (textToLoop == null)
      {
        yield break;
      }

      // For three texts, index 0 shows text 0 without a fade-out; later steps fade out, wait and
      // show texts 1 and 2; at index 3 it waits a second transition, wraps to 0 and shows text 0
      // again.
      if (_currentIndex != 0)
      {
        FadeOut();
        yield return _transitionTimeWFS;
      }
      if (_currentIndex >= loopTexts.Count)
      {
        yield return _transitionTimeWFS;
        _currentIndex = 0;
        _playing = false;
      }

      if (textToLoop)
      {
        FadeIn();
      }
      _currentIndex++;

      StartCoroutine(AutoNextText());
    }

    protected virtual void FadeIn()
    {
      Color newColor = new Color(textToLoop.color.r, textToLoop.color.g, textToLoop.color.b, 1f);
      StartCoroutine(MMFade.FadeText(textToLoop, fadeDuration, newColor));
      textToLoop.text = TALNENIXLocalizationManager.Instance.GetLocalizedText(loopTexts[_currentIndex].initialGuid);
    }

    protected virtual void FadeOut()
    {
      Color newColor = new Color(textToLoop.color.r, textToLoop.color.g, textToLoop.color.b, 0f);
      StartCoroutine(MMFade.FadeText(textToLoop, fadeDuration, newColor));
    }

    protected virtual IEnumerator AutoNextText()
    {
      yield return _messageDurationWFS;
      StartCoroutine(PlayNextText());
    }

    /// <summary>
    /// The waits are cached here, so edits to transitionTime or messageDuration take effect only on
    /// the next enable.
    /// </summary>
    protected virtual void Reset()
    {
      _playing = false;
      _currentIndex = 0;
      _transitionTimeWFS = new WaitForSeconds(transitionTime);
      _messageDurationWFS = new WaitForSeconds(messageDuration);
    }

    protected virtual void OnEnable()
    {
      Reset();
      Play();
    }
  }
}
