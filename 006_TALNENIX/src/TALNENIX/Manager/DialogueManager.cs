/*
 * Shows dialogue by instantiating a UI prefab under dialogueUIAttachment, handing that object's
 * dialogue views to a Yarn DialogueRunner and starting a node on it. The UI object lives in
 * _currentDialogueObject, so only one is kept at a time: drawing again, or a dialogue completing,
 * destroys it through RemoveDialogue. StartDialogue with a prefab draws first, so the views are
 * set before the runner starts. A timeline passed in is paused when the dialogue starts and
 * resumed when it completes.
 */
#nullable enable
using DG.Tweening;
using Dradaria;
using MoreMountains.Tools;
using Yarn.Unity;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

namespace TALNENIX.Manager
{
    public class DialogueManager : MMSingleton<DialogueManager>
    {
        /// <summary>
        /// Parent for the instantiated dialogue UI; ToggleDialogue shows or hides it.
        /// </summary>
        public Transform dialogueUIAttachment;
        public DialogueRunner? dialogueRunner;

        protected GameObject? _currentDialogueObject;

        /// <summary>
        /// 대화 재생 여부
        /// </summary>
        public bool IsDialoguePlaying => dialogueRunner!.IsDialogueRunning;

        protected override void InitializeSingleton()
        {
            base.InitializeSingleton();
            // When a runner is assigned, adds log-only listeners for dialogue and node start and
            // completion; nothing in this class removes them.
            if (dialogueRunner)
            {
                dialogueRunner.onDialogueStart.AddListener(() => { D.Log("Dialogue Start"); });
                dialogueRunner.onDialogueComplete.AddListener(() => { D.Log("Dialogue Complete"); });
                dialogueRunner.onNodeStart.AddListener(nodeName => { D.Log($"Node {nodeName} Start"); });
                dialogueRunner.onNodeComplete.AddListener(nodeName => { D.Log($"Node {nodeName} Complete"); });
            }
        }

        /// <summary>
        /// 대화 UI 준비
        /// </summary>
        /// <param name="dialoguePrefab"></param>
        public virtual void DrawDialogue(GameObject dialoguePrefab)
        {
            // 다른 대화가 재생중이라면 해제
            if (_currentDialogueObject != null)
            {
                RemoveDialogue();
            }

            if (dialoguePrefab)
            {
                // Instantiated as a child of the attachment; InitializeRunner reads this field, so
                // it must be set before that call.
                _currentDialogueObject = Instantiate(dialoguePrefab, dialogueUIAttachment);
                _currentDialogueObject!.name = $"[Dialogue] {dialoguePrefab.name}";
                InitializeRunner();
            }
        }

        /// <summary>
        /// 대화 실행
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="director">재생중인 타임 라인</param>
        public virtual void StartDialogue(string nodeName, PlayableDirector? director = null)
        {
            // With no runner nothing runs, though DrawDialogue may already have created the UI.
            if (dialogueRunner)
            {
                // This call's listeners remove themselves when its dialogue completes, so a later
                // dialogue never pauses or resumes this call's director.
                UnityAction onStart = () =>
                {
                    if (director)
                    {
                        TALNENIXManager.Instance.PauseTimeline(director);
                    }
                };
                // Declared before it is assigned so the lambda can name itself when it
                // unsubscribes.
                UnityAction onComplete = null;
                onComplete = () =>
                {
                    dialogueRunner.onDialogueStart.RemoveListener(onStart);
                    dialogueRunner.onDialogueComplete.RemoveListener(onComplete);
                    // Resume is called even when no director was given.
                    TALNENIXManager.Instance.ResumeTimeline();
                    RemoveDialogue();
                };
                // Listeners are added before StartDialogue so this dialogue's start event reaches
                // onStart.
                dialogueRunner.onDialogueStart.AddListener(onStart);
                dialogueRunner.onDialogueComplete.AddListener(onComplete);

                dialogueRunner.StartDialogue(nodeName);
            }
        }
        
        public virtual void StartDialogue(GameObject dialoguePrefab, string nodeName, PlayableDirector? director = null)
        {
            DrawDialogue(dialoguePrefab);
            StartDialogue(nodeName, director);
        }

        public virtual void RemoveDialogue()
        {
            if (_currentDialogueObject)
            {
                Destroy(_currentDialogueObject);
                _currentDialogueObject = null;
            }

            // Stops a running dialogue so the runner is left idle once its UI is gone.
            if (dialogueRunner && dialogueRunner.IsDialogueRunning)
            {
                dialogueRunner.Stop();
            }
        }

        public virtual void ToggleDialogue(bool enable)
        {
            // Only shows or hides the UI; the runner keeps its state.
            dialogueUIAttachment.gameObject.SetActive(enable);
        }

        /// <summary>
        /// 대화 실행기 초기화
        /// </summary>
        protected virtual void InitializeRunner()
        {
            if (dialogueRunner)
            {
                // Collects views on the dialogue object and its active children.
                var dialogueViews = _currentDialogueObject!.GetComponentsInChildren<DialogueViewBase>();
                // The TALNENIX view is only looked for on the root object, not on its children,
                // and is initialized before the runner gets its views.
                if (_currentDialogueObject.GetComponent<TALNENIXDialogueView>() is var talnenixDialogueView && talnenixDialogueView)
                {
                    talnenixDialogueView.Initialize();
                }

                dialogueRunner!.SetDialogueViews(dialogueViews);
            }
        }
    }
}
