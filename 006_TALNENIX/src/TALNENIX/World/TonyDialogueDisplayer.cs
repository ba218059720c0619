/*
 * Shows one text message in a world-space dialogue box that is created and styled on the first Say
 * and reused while a message is still showing. Each Say stops the running timer and starts
 * PlayDialogue, which writes the text, fades it in, waits MessageDuration, fades out over
 * TransitionTime and then destroys the box. A nonzero discountValue is inserted into the text
 * through string.Format.
 */
using System.Collections;
using Dradaria.Extensions;
using MoreMountains.TopDownEngine;
using TMPro;
using UnityEngine;

namespace TALNENIX.World
{
    public class TonyDialogueDisplayer : MonoBehaviour
    {
        public DialogueBox DialogueBoxPrefab;
        public Color TextBGColor = Color.black;
        public Color TextColor = Color.white;
        public int TextSize = 40;
        public TextAnchor Alignment = TextAnchor.MiddleCenter;
        public Font TextFont;
        public float FadeDuration = 0.2f;
        public float TransitionTime = 0.2f;
        public Transform Offset;
        public float MessageDuration = 3f;

        public bool IsPlaying => _playing;

        private DialogueBox _dialogueBox;

        private bool _playing;

        /// <summary>
        /// Built in OnEnable from the public durations, so later changes take effect only after the
        /// component is re-enabled.
        /// </summary>
        private WaitForSeconds _transitionTimeWFS;
        private WaitForSeconds _messageDurationWFS;

        public void Say(string text, double discountValue = 0)
        {
            // Cancelling the previous PlayDialogue makes a new Say replace the message on show and
            // restart its timer, instead of letting the old coroutine destroy the box.
            StopAllCoroutines();

            if (!_playing)
            {
                _dialogueBox = Instantiate(DialogueBoxPrefab, transform);
                _dialogueBox.GetUICanvas().worldCamera = Camera.main;
                _dialogueBox.GetUICanvas().renderMode = RenderMode.WorldSpace;
                _dialogueBox.transform.position = Offset.position;
                _dialogueBox.ChangeColor(TextBGColor, TextColor);
                _dialogueBox.ChangeText("");
                _dialogueBox.ButtonActive(false);
                if (TextFont != null)
                    _dialogueBox.DialogueText.font = TextFont;
                if (TextSize != 0)
                    _dialogueBox.DialogueText.fontSize = TextSize;
                _dialogueBox.DialogueText.alignment = Alignment;
                _playing = true;
            }

            StartCoroutine(PlayDialogue(text, discountValue));
        }
        
        private IEnumerator PlayDialogue(string dialogueText, double discountValue = 0)
        {
            if (_dialogueBox == null)
            {
                yield break;
            }

            if (_dialogueBox.DialogueText != null)
            {
                SetDiscountValue(dialogueText, discountValue);
                _dialogueBox.FadeIn(FadeDuration);
            }

            yield return _messageDurationWFS;

            _dialogueBox.FadeOut(FadeDuration);
            yield return _transitionTimeWFS;

            // The box is destroyed after each message, so the next Say builds and styles a new
            // one.
            Destroy(_dialogueBox.gameObject);
            _playing = false;
        }

        /// <summary>
        /// With a value of zero the text is shown as it is, so braces in it are not read as format
        /// items; any other value fills the placeholder. Example: the text "{0}% off" with 10 shows
        /// "10% off".
        /// </summary>
        private void SetDiscountValue(string text, double value)
        {
            if (value == 0)
            {
                _dialogueBox.DialogueText.text = text;
                return;
            }

            _dialogueBox.DialogueText.text = string.Format(text, value);
        }

        private void OnEnable()
        {
            _transitionTimeWFS = new WaitForSeconds(TransitionTime);
            _messageDurationWFS = new WaitForSeconds(MessageDuration);
        }
    }
}
