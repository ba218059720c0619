/*
 * Presents Yarn Spinner dialogue lines in a Unity UI panel, using three CanvasGroups that fade
 * separately: the whole panel, a sprite group and the text. For each line the runner calls
 * RunLine. The first line of a dialogue fades the panel in; every line then sets and fades in its
 * text, shows the continue button and holds before it finishes itself or waits. A continue click
 * first cuts short a running fade through the shared token, and otherwise asks the runner to
 * interrupt the line. DismissLine and DialogueComplete fade the text and panel back out.
 */
using System;
using System.Collections;
using TALNENIX.Manager;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity;

namespace TALNENIX.UI
{
    public class TALNENIXDialogueTextLineView : DialogueViewBase
    {
        public CanvasGroup textCanvasGroup;
        public CanvasGroup spriteCanvasGroup;
        public CanvasGroup canvasGroup;
        public Text lineText;
        public Text characterNameText;
        public GameObject continueButton;
        public bool autoAdvance;
        public bool useFadeEffect = true;
        public float fadeInTime = 0.25f;
        public float fadeOutTime = 0.05f;
        public bool showCharacterNameInLineView = true;
        public float holdTime = 1f;
        protected bool _isFirstTime = true;
        /// <summary>
        /// Null when no line is on screen. UserRequestedViewAdvancement ignores clicks while it is
        /// null.
        /// </summary>
        protected LocalizedLine? _currentLine;
        /// <summary>
        /// All fades in this view share one token, so an advance request cuts short whichever fade
        /// is running, whether it is a panel fade or a text fade.
        /// </summary>
        protected Effects.CoroutineInterruptToken _currentStopToken = new Effects.CoroutineInterruptToken();

        /// <summary>
        /// Everything starts invisible and not blocking raycasts, so the hidden panel cannot
        /// swallow clicks before the first line.
        /// </summary>
        protected virtual void Awake()
        {
            spriteCanvasGroup.alpha = 0f;
            canvasGroup.alpha = 0f;
            canvasGroup.blocksRaycasts = false;
            textCanvasGroup.alpha = 0f;
        }

        public override void DialogueComplete()
        {
            if (_currentLine != null)
            {
                _currentLine = null;
                // The callback is null because this dismissal comes from the end of the dialogue,
                // not from the runner waiting on a line.
                StartCoroutine(DismissLineInternal(null));
            }

            _isFirstTime = true;
            StartCoroutine(HideDialoguePanelInternal());
        }

        protected virtual IEnumerator ShowDialoguePanelInternal()
        {
            yield return StartCoroutine(Effects.FadeAlpha(canvasGroup, 0f, 1f, fadeInTime, _currentStopToken));
            // Alphas are forced after the fade, so the panel ends fully visible even if the fade
            // was interrupted. Only then does it start catching clicks.
            spriteCanvasGroup.alpha = 1f;
            canvasGroup.alpha = 1f;
            canvasGroup.blocksRaycasts = true;
        }

        protected virtual IEnumerator HideDialoguePanelInternal()
        {
            spriteCanvasGroup.alpha = 0f;
            yield return StartCoroutine(Effects.FadeAlpha(canvasGroup, 1f, 0f, fadeOutTime, _currentStopToken));
            canvasGroup.alpha = 0f;
            canvasGroup.blocksRaycasts = false;
        }

        public override void DismissLine(Action onDismissalComplete)
        {
            // Clearing the line first makes continue clicks during the fade-out do nothing.
            _currentLine = null;
            StartCoroutine(DismissLineInternal(onDismissalComplete));
        }

        protected virtual IEnumerator DismissLineInternal(Action? onDismissalComplete)
        {
            if (useFadeEffect)
            {
                yield return StartCoroutine(Effects.FadeAlpha(textCanvasGroup, 1f, 0f, fadeOutTime, _currentStopToken));
                _currentStopToken.Complete();
            }

            textCanvasGroup.alpha = 0f;
            if (onDismissalComplete != null)
            {
                onDismissalComplete();
            }
        }

        public override void InterruptLine(LocalizedLine dialogueLine, Action onInterruptLineFinished)
        {
            _currentLine = dialogueLine;
            // Stops any running fade or hold, so a pending RunLine coroutine can no longer finish
            // the line late. The full text is then shown at once.
            StopAllCoroutines();
            lineText.gameObject.SetActive(value: true);
            textCanvasGroup.gameObject.SetActive(value: true);
            // With a separate name field, the name goes there and the body omits it. Otherwise
            // showCharacterNameInLineView decides whether the name stays inside the line text.
            if (characterNameText == null)
            {
                if (showCharacterNameInLineView)
                {
                    lineText.text = dialogueLine.Text.Text;
                }
                else
                {
                    lineText.text = dialogueLine.TextWithoutCharacterName.Text;
                }
            }
            else
            {
                characterNameText.text = dialogueLine.CharacterName;
                lineText.text = dialogueLine.TextWithoutCharacterName.Text;
            }

            textCanvasGroup.alpha = 1f;
            onInterruptLineFinished();
        }

        public override void RunLine(LocalizedLine dialogueLine, Action onDialogueLineFinished)
        {
            // Cancels the previous line's coroutine so its hold or auto-advance cannot fire during
            // this line.
            StopAllCoroutines();
            StartCoroutine(RunLineInternal(dialogueLine, onDialogueLineFinished));
        }

        protected virtual IEnumerator RunLineInternal(LocalizedLine dialogueLine, Action onDialogueLineFinished)
        {
            IEnumerator PresentLine()
            {
                lineText.gameObject.SetActive(value: true);
                if (continueButton != null)
                {
                    continueButton.SetActive(value: false);
                }

                if (characterNameText != null)
                {
                    characterNameText.text = dialogueLine.CharacterName;
                    lineText.text = dialogueLine.TextWithoutCharacterName.Text;
                }
                else if (showCharacterNameInLineView)
                {
                    lineText.text = dialogueLine.Text.Text;
                }
                else
                {
                    lineText.text = dialogueLine.TextWithoutCharacterName.Text;
                }

                if (useFadeEffect)
                {
                    yield return StartCoroutine(Effects.FadeAlpha(textCanvasGroup, 0f, 1f, fadeInTime, _currentStopToken));
                    if (_currentStopToken.WasInterrupted)
                    {
                        // After an interrupted fade this returns early. The caller still sets
                        // textCanvasGroup.alpha to 1, so the text ends fully shown.
                        yield break;
                    }
                }
            }

            // The panel fades in only before the first line of each dialogue; DialogueComplete
            // sets this flag back to true.
            if (_isFirstTime)
            {
                yield return StartCoroutine(ShowDialoguePanelInternal());
                _isFirstTime = false;
            }

            _currentLine = dialogueLine;
            yield return StartCoroutine(PresentLine());
            _currentStopToken.Complete();
            textCanvasGroup.alpha = 1f;
            if (continueButton != null)
            {
                continueButton.SetActive(value: true);
            }

            // With the default holdTime of 1, a fully shown line stays for one second before
            // auto-advance. A value of zero or less skips the wait.
            if (holdTime > 0f)
            {
                yield return new WaitForSeconds(holdTime);
            }

            // When autoAdvance is false, the line is never finished here. It has to be advanced
            // through UserRequestedViewAdvancement.
            if (autoAdvance)
            {
                onDialogueLineFinished();
            }
        }

        public override void UserRequestedViewAdvancement()
        {
            if (_currentLine == null)
            {
                return;
            }

            // The first click during a fade only completes the fade. A later click requests an
            // interrupt of the line.
            if (_currentStopToken.CanInterrupt)
            {
                _currentStopToken.Interrupt();
                return;
            }

            requestInterrupt?.Invoke();
        }

        public void OnContinueClicked()
        {
            UserRequestedViewAdvancement();
        }

        public void OnSkipClicked()
        {
            // Skipping goes straight to the DialogueManager singleton rather than through this
            // view's dismissal path.
            MMSingleton<DialogueManager>.Instance.RemoveDialogue();
        }
    }
}
