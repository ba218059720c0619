/*
 * Shows a set of localized dialogue lines one at a time in a world-space dialogue box above an
 * NPC. Say loads the lines, creates and styles the box on first use, and, when canMoveWhileTalking
 * is off, freezes characters and idles the hero. PlayNextDialogue and AutoNextDialogue then chain
 * each other: a line shows, waits messageDuration, fades out over transitionTime, and the next
 * line follows. After the last line, characters are unfrozen, and once the set's delayAfterSay has
 * passed the box is destroyed and IsPlaying turns false.
 */
using System.Collections;
using System.Collections.Generic;
using TALNENIX.Manager;
using TALNENIX.Model;
using Dradaria.Extensions;
using MoreMountains.TopDownEngine;
using TMPro;
using UnityEngine;

namespace TALNENIX.World
{
    public class NPCDialogueDisplayer : MonoBehaviour
    {
        public DialogueBox dialogueBoxPrefab;
        public Color textBGColor = Color.black;
        public Color textColor = Color.white;
        public int textSize = 40;
        public TextAnchor alignment = TextAnchor.MiddleCenter;
        public Font textFont;
        public float fadeDuration = 0.2f;
        public float transitionTime = 0.2f;
        public Transform offset;
        public bool canMoveWhileTalking = true;
        public float messageDuration = 3f;

        /// <summary>
        /// Holds the text of the set currently shown; Say clears and refills it, so a new set given
        /// mid-play replaces the remaining lines.
        /// </summary>
        public List<string> dialogues = new List<string>();

        public bool IsPlaying => _playing;

        protected Character Hero => HeroManager.Instance.Hero;

        protected DialogueBox _dialogueBox;

        protected bool _playing;
        /// <summary>
        /// Index of the next line to show; it is reset to zero only in OnEnable and when a set
        /// finishes.
        /// </summary>
        protected int _currentIndex;

        protected WaitForSeconds _transitionTimeWFS;
        protected WaitForSeconds _messageDurationWFS;
        protected WaitForSeconds _delayAfterSayWFS;

        /// <summary>
        /// Picks a set uniformly. RollADice returns 1 to the count, so subtracting 1 gives a valid
        /// index; with three sets, a roll of 3 selects index 2.
        /// </summary>
        public virtual void SayRandom(List<DialogueData> dialogueSetList)
        {
            if (dialogueSetList.Count == 0)
            {
                return;
            }

            var dialogueSet = dialogueSetList[0];
            if (dialogueSetList.Count > 1)
            {
                var index = MoreMountains.Tools.MMMaths.RollADice(dialogueSetList.Count) - 1;
                dialogueSet = dialogueSetList[index];
            }

            Say(dialogueSet);
        }

        public virtual void Say(DialogueData dialogueSet)
        {
            _delayAfterSayWFS = new WaitForSeconds(dialogueSet.delayAfterSay);

            // Cancels any pending line timer from an earlier call before the line list is
            // replaced.
            StopAllCoroutines();

            dialogues.Clear();
            var dialogueLines = dialogueSet.dialogueLines;
            for (var i = 0; i < dialogueLines.Count; i++)
            {
                dialogues.Add(dialogueLines[i].GetLocalizedString());
            }

            // The existing box is reused and the chain restarts from the current _currentIndex,
            // fading the shown line out first when that index is nonzero.
            if (_playing)
            {
                StartCoroutine(PlayNextDialogue());
                return;
            }

            if (!canMoveWhileTalking)
            {
                MoreMountains.Tools.MMSingleton<LevelManager>.Instance.FreezeCharacters();
                Hero.MovementState.ChangeState(CharacterStates.MovementStates.Idle);
            }

            // Always true after the early return above. A textSize of 0 keeps the prefab's font
            // size, and a null font keeps its font.
            if (!_playing)
            {
                _dialogueBox = Instantiate(dialogueBoxPrefab, transform);
                _dialogueBox.GetUICanvas().worldCamera = Camera.main;
                _dialogueBox.GetUICanvas().renderMode = RenderMode.WorldSpace;
                _dialogueBox.transform.position = offset.position;
                _dialogueBox.ChangeColor(textBGColor, textColor);
                _dialogueBox.ButtonActive(false);
                if (textFont != null)
                    _dialogueBox.DialogueText.font = textFont;
                if (textSize != 0)
                    _dialogueBox.DialogueText.fontSize = textSize;
                _dialogueBox.DialogueText.alignment = alignment;
                _playing = true;
            }

            StartCoroutine(PlayNextDialogue());
        }


        protected virtual IEnumerator PlayNextDialogue()
        {
            if (_dialogueBox == null)
            {
                yield break;
            }

            if (_currentIndex != 0)
            {
                _dialogueBox.FadeOut(fadeDuration);
                yield return _transitionTimeWFS;
            }

            // Past the last line: unfreeze characters if they were frozen, wait delayAfterSay,
            // then destroy the box and clear the playing flag so the NPC can speak again.
            if (_currentIndex >= dialogues.Count)
            {
                if (!canMoveWhileTalking)
                {
                    MoreMountains.Tools.MMSingleton<LevelManager>.Instance.UnFreezeCharacters();
                }

                yield return _delayAfterSayWFS;

                _currentIndex = 0;
                Destroy(_dialogueBox.gameObject);
                _playing = false;
                yield break;
            }

            if (_dialogueBox.DialogueText != null)
            {
                _dialogueBox.FadeIn(fadeDuration);
                _dialogueBox.DialogueText.text = dialogues[_currentIndex];
            }

            // Advanced even when the text component is missing, so the chain still ends. Example:
            // with two lines, indexes go 0, then 1, and then 2 reaches the finishing branch.
            _currentIndex++;

            StartCoroutine(AutoNextDialogue());
        }

        /// <summary>
        /// Waits messageDuration, then starts the next step as a fresh coroutine rather than
        /// looping inside one.
        /// </summary>
        protected virtual IEnumerator AutoNextDialogue()
        {
            yield return _messageDurationWFS;
            StartCoroutine(PlayNextDialogue());
        }

        protected virtual void OnEnable()
        {
            _currentIndex = 0;
            // The wait objects are built here, so later changes to the durations take effect only
            // after the component is re-enabled.
            _transitionTimeWFS = new WaitForSeconds(transitionTime);
            _messageDurationWFS = new WaitForSeconds(messageDuration);
        }
    }
}
