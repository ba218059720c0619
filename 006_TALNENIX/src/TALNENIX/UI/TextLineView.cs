using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Yarn.Unity;

namespace TALNENIX.UI
{
    /// A basic line view which implements a typewriter effect.

    public class TextLineView : DialogueViewBase
    {
        /// The <see cref="CanvasGroup"/> that contains the dialogue UI.

        [SerializeField] internal CanvasGroup canvasGroup;

        [SerializeField] internal Text lineText;
        [SerializeField] internal Text characterNameText;

        /// The object that represents the continue button.
        /// <remarks>
        /// This object is made active while Dialogue is waiting for a
        /// decision from the user.
        /// </remarks>

        [SerializeField] internal GameObject continueButton;

        /// Whether or not to use the fade effect.

        [SerializeField] internal bool useFadeEffect = true;

        /// How quickly to fade the line view in and out.

        [SerializeField, Min(0f)] internal float fadeInTime = 0.25f;

        [SerializeField, Min(0f)] internal float fadeOutTime = 0.05f;

        [SerializeField, FormerlySerializedAs("showCharacterName")] internal bool showCharacterNameInLineView = true;

        [SerializeField, Min(0f)] internal float holdTime = 1f;

        [SerializeField] internal bool autoAdvance;

        LocalizedLine currentLine = null;

        Effects.CoroutineInterruptToken currentStopToken = new Effects.CoroutineInterruptToken();

        void Awake()
        {
            // Start hidden and let clicks pass through until a line is presented.
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;
        }

        void Reset()
        {
            canvasGroup = GetComponentInParent<CanvasGroup>();
        }

        /// Dismisses the line.

        public override void DismissLine(Action onDismissalComplete)
        {
            // Cleared before the fade starts so advancement requests are ignored while the view
            // fades out.
            currentLine = null;
            StartCoroutine(DismissLineInternal(onDismissalComplete));
        }

        /// Coroutine to fade and hide the line view.

        private IEnumerator DismissLineInternal(Action onDismissalComplete)
        {
            // Input is disabled during the fade and the previous setting restored afterwards, so
            // the view's own interactable setting survives dismissal.
            var previousInteractable = canvasGroup.interactable;
            canvasGroup.interactable = false;

            if (useFadeEffect)
            {
                yield return StartCoroutine(Effects.FadeAlpha(canvasGroup, 1, 0, fadeOutTime, currentStopToken));
                // Completing the token resets it so the next line's fade can use and interrupt it
                // again.
                currentStopToken.Complete();
            }

            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = previousInteractable;

            // The callback may be null, as when DialogueComplete dismisses the last line.
            onDismissalComplete?.Invoke();
        }

        /// Interrupts any currently running dialogue, making it complete.

        public override void InterruptLine(LocalizedLine dialogueLine, Action onInterruptLineFinished)
        {
            currentLine = dialogueLine;
            // Stops a fade or hold wait in progress so the full line is shown at once.
            StopAllCoroutines();

            lineText.gameObject.SetActive(true);
            canvasGroup.gameObject.SetActive(true);

            // With a separate name label the name is kept out of the line text; otherwise
            // showCharacterNameInLineView decides whether the name stays in it.
            if (characterNameText == null)
            {
                lineText.text = showCharacterNameInLineView ? dialogueLine.Text.Text : dialogueLine.TextWithoutCharacterName.Text;
            }
            else
            {
                characterNameText.text = dialogueLine.CharacterName;
                lineText.text = dialogueLine.TextWithoutCharacterName.Text;
            }

            canvasGroup.alpha = 1f;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;

            // Called synchronously: an interrupted line is fully shown before this method returns.
            onInterruptLineFinished();
        }

        /// Runs a line of dialogue.

        public override void RunLine(LocalizedLine dialogueLine, Action onDialogueLineFinished)
        {
            // Ends the previous line's coroutines, including its hold wait, so an older line
            // cannot advance the dialogue after this one starts.
            StopAllCoroutines();
            StartCoroutine(RunLineInternal(dialogueLine, onDialogueLineFinished));
        }

        IEnumerator RunLineInternal(LocalizedLine dialogueLine, Action onDialogueLineFinished)
        {
            IEnumerator PresentLine()
            {
                lineText.gameObject.SetActive(true);
                canvasGroup.gameObject.SetActive(true);

                if (continueButton != null)
                {
                    continueButton.SetActive(false);
                }

                if (characterNameText != null)
                {
                    characterNameText.text = dialogueLine.CharacterName;
                    lineText.text = dialogueLine.TextWithoutCharacterName.Text;
                }
                else
                {
                    lineText.text = showCharacterNameInLineView ? dialogueLine.Text.Text : dialogueLine.TextWithoutCharacterName.Text;
                }

                if (useFadeEffect)
                {
                    yield return StartCoroutine(Yarn.Unity.Effects.FadeAlpha(canvasGroup
                    , 0
                    , 1
                    , fadeInTime
                    , currentStopToken));

                    // An interrupted fade only ends PresentLine; the steps after it still run and
                    // snap alpha to 1.
                    if (currentStopToken.WasInterrupted)
                    {
                        yield break;
                    }
                }
            }

            // Set before the fade so a click during the fade-in is accepted and interrupts it.
            currentLine = dialogueLine;

            yield return StartCoroutine(PresentLine());

            // After Complete the token can no longer be interrupted, so the next click goes to
            // requestInterrupt and advances.
            currentStopToken.Complete();

            // We're now waiting for the player to advance.

            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;

            if (continueButton != null)
            {
                continueButton.SetActive(true);
            }

            // A holdTime of 0 skips the wait; with autoAdvance the line then finishes as soon as
            // it is shown.
            if (holdTime > 0)
            {
                yield return new WaitForSeconds(holdTime);
            }
            // Without autoAdvance this view never reports the line finished itself; only a user
            // advance moves on.
            if (autoAdvance == false)
                yield break;

            onDialogueLineFinished();
        }

        /// Called by Unity when the user clicks 'continue'.
        /// <remarks>
        /// This method calls <see
        /// cref="DialogueViewBase.UserRequestedViewAdvancement"/>.
        /// </remarks>

        public override void UserRequestedViewAdvancement()
        {
            // If we've run out of lines to show, skip this moment.
            if (currentLine == null)
            {
                return;
            }

            // We have a line, and are either running or waiting. If we're
            // running, interrupt. Otherwise, advance.
            if (currentStopToken.CanInterrupt)
            {
                // Still fading in: the first click only completes the fade.
                currentStopToken.Interrupt();
            }
            else
            {
                // Already fully shown: the click asks the runner to move past this line.
                requestInterrupt?.Invoke();
            }
        }

        /// Called by Unity when the user hits the 'Continue' button.

        public void OnContinueClicked()
        {
            UserRequestedViewAdvancement();
        }

        /// Called by the <see cref="DialogueRunner"/> when the dialogue is
        /// complete.

        public override void DialogueComplete()
        {
            // If we still have a line to show at the end of the dialogue, finish it up
            if (currentLine != null)
            {
                currentLine = null;
                StartCoroutine(DismissLineInternal(null));
            }
        }
    }
}
