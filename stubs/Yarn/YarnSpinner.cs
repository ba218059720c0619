// Stand-in for Yarn Spinner for Unity (Yarn.Unity): the dialogue runner, the base of dialogue views,
// localized lines and the fade effect with its interrupt token. There is no Yarn project here, so a
// started node delivers no lines: the dialogue runs (start and node-start events raised) until
// Stop() ends it, which tells the views and raises the complete event. A line's text may name its
// speaker as "Name: text".
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Yarn.Unity
{
    public partial struct MarkupParseResult
    {
        public string Text;

        public MarkupParseResult(string text) => Text = text;
    }

    public partial class LocalizedLine
    {
        public MarkupParseResult Text { get; set; }

        /// <summary>The speaker: the text before the first ": ", or null.</summary>
        public string CharacterName
        {
            get
            {
                int i = Text.Text?.IndexOf(": ", StringComparison.Ordinal) ?? -1;
                return i > 0 ? Text.Text.Substring(0, i) : null;
            }
        }

        public MarkupParseResult TextWithoutCharacterName =>
            CharacterName == null ? Text : new MarkupParseResult(Text.Text.Substring(CharacterName.Length + 2));
    }

    public abstract partial class DialogueViewBase : MonoBehaviour
    {
        /// <summary>Set by the runner; a view calls it to ask that the current line be interrupted.</summary>
        public Action requestInterrupt;

        public virtual void RunLine(LocalizedLine dialogueLine, Action onDialogueLineFinished) => onDialogueLineFinished?.Invoke();
        public virtual void InterruptLine(LocalizedLine dialogueLine, Action onDialogueLineFinished) => onDialogueLineFinished?.Invoke();
        public virtual void DismissLine(Action onDismissalComplete) => onDismissalComplete?.Invoke();
        public virtual void DialogueComplete() { }
        public virtual void UserRequestedViewAdvancement() { }
    }

    public partial class DialogueRunner : MonoBehaviour
    {
        public UnityEvent onDialogueStart = new UnityEvent();
        public UnityEvent onDialogueComplete = new UnityEvent();
        public UnityEvent<string> onNodeStart = new UnityEvent<string>();
        public UnityEvent<string> onNodeComplete = new UnityEvent<string>();

        [SerializeField] DialogueViewBase[] dialogueViews = new DialogueViewBase[0];
        [NonSerialized] string currentNode;

        public bool IsDialogueRunning { get; private set; }

        public void SetDialogueViews(DialogueViewBase[] views) => dialogueViews = views ?? new DialogueViewBase[0];

        public void StartDialogue(string startNode)
        {
            if (IsDialogueRunning)
            {
                Debug.LogError("Can't start a dialogue that is already running");
                return;
            }
            IsDialogueRunning = true;
            currentNode = startNode;
            onDialogueStart.Invoke();
            onNodeStart.Invoke(startNode);
        }

        public void Stop()
        {
            if (!IsDialogueRunning) return;
            IsDialogueRunning = false;
            onNodeComplete.Invoke(currentNode);
            foreach (var view in dialogueViews)
                if (view != null) view.DialogueComplete();
            onDialogueComplete.Invoke();
        }
    }

    public static partial class Effects
    {
        /// <summary>Lets a caller cut a running effect short.</summary>
        public partial class CoroutineInterruptToken
        {
            enum State { NotRunning, Running, Interrupted }

            State state;

            public bool CanInterrupt => state == State.Running;
            public bool WasInterrupted => state == State.Interrupted;

            public void Start() => state = State.Running;

            public void Interrupt()
            {
                if (CanInterrupt) state = State.Interrupted;
            }

            public void Complete() => state = State.NotRunning;
        }

        /// <summary>Fades the group's alpha from one value to another over fadeTime seconds, or stops at once when interrupted.</summary>
        public static IEnumerator FadeAlpha(CanvasGroup canvasGroup, float from, float to, float fadeTime, CoroutineInterruptToken stopToken = null)
        {
            stopToken?.Start();
            canvasGroup.alpha = from;
            float elapsed = 0f;
            while (elapsed < fadeTime)
            {
                if (stopToken != null && stopToken.WasInterrupted) yield break;
                canvasGroup.alpha = Mathf.Lerp(from, to, elapsed / fadeTime);
                yield return null;
                elapsed += Time.deltaTime;
            }
            canvasGroup.alpha = to;
            stopToken?.Complete();
        }
    }
}
