/*
 * Checks the dialogue stack from the outside. The first case builds a DialogueManager with a
 * runner and a UI attachment and starts a node against a playing cutscene. It then checks that the
 * UI is spawned, that the cutscene is held while the node runs, and that the cutscene resumes when
 * the runner stops. The second case drives a text line view through fade-in, hold, interrupt and
 * completion. The third runs an NPC bubble and a Tony bubble side by side, including repeated Say
 * calls.
 */
using System.Collections.Generic;
using MoreMountains.TopDownEngine;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using TALNENIX.World;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Playables;
using UnityEngine.StandIn;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Yarn.Unity;
using Xunit;

namespace Game.Tests.Talnenix.Scripts
{
    /// <summary>DialogueManager with its Yarn runner and timeline pause; the line views and speech-bubble displayers.</summary>
    public class DialogueTests : ScriptsTest
    {
        /// <summary>
        /// Plays a director on a timeline whose fixed duration is 100 seconds, so the cutscene
        /// never ends by itself in these runs. Its time only stays still while something holds it.
        /// </summary>
        static PlayableDirector PlayingCutscene()
        {
            var director = Make<PlayableDirector>("Cutscene");
            director.Play(Asset<TimelineAsset>(a => Set(a, "m_FixedDuration", 100.0)));
            return director;
        }

        [Fact]
        public void DialogueDrawsItsUiAndHoldsTheTimelineUntilTheNodeEndsAndLaterDialoguesLeaveItAlone()
        {
            var manager = Make<DialogueManager>();
            // The runner and the attachment must be assigned before StartDialogue, since the
            // dialogue UI is parented under the attachment.
            manager.dialogueRunner = manager.gameObject.AddComponent<DialogueRunner>();
            manager.dialogueUIAttachment = new GameObject("DialogueUI", typeof(RectTransform)).transform;
            var prefab = Engine.NewPrefab("Talk", typeof(RectTransform), typeof(TALNENIXDialogueView));
            // The prefab's UI is expected under the attachment as "[Dialogue] Talk", stretched
            // with anchorMax of one.
            var first = PlayingCutscene();
            manager.StartDialogue(prefab, "Intro", first);
            Engine.Run(10);

            var ui = manager.dialogueUIAttachment.Find("[Dialogue] Talk");
            Assert.Equal(Vector2.one, ((RectTransform)ui).anchorMax);
            Assert.True(manager.IsDialoguePlaying);
            // A time of exactly 0 after ten frames shows the cutscene is held at its start while
            // the node plays.
            Assert.Equal(0.0, first.time);

            // Stopping the runner ends the node. Within ten frames the spawned UI is gone and the
            // held cutscene moves on past 0.1 seconds.
            manager.dialogueRunner.Stop();
            Engine.Run(10);
            Assert.Null(manager.dialogueUIAttachment.Find("[Dialogue] Talk"));
            Assert.True(first.time > 0.1);

            // A second dialogue is started on another cutscene and stopped at once. The first
            // cutscene's time still grows, so the later dialogue neither holds nor resets it.
            var second = PlayingCutscene();
            manager.StartDialogue(prefab, "Shop", second);
            manager.dialogueRunner.Stop();
            var time = first.time;
            Engine.Run(10);
            Assert.True(first.time > time);
        }

        /// <summary>
        /// Builds a line from raw text only. The view is expected to split "Tony: Welcome!" into
        /// the name "Tony" and the text "Welcome!".
        /// </summary>
        static LocalizedLine Line(string text) => new LocalizedLine { Text = new MarkupParseResult(text) };

        [Fact]
        public void LineViewsFadeInTheSpeakerAndLineFinishAfterTheHoldAndAdvanceOnRequest()
        {
            var go = new GameObject("View");
            // The object stays inactive until every canvas group and text is assigned, so the
            // view's enable-time code sees them all.
            go.SetActive(false);
            var view = go.AddComponent<TALNENIXDialogueTextLineView>();
            view.canvasGroup = go.AddComponent<CanvasGroup>();
            view.textCanvasGroup = new GameObject("Text").AddComponent<CanvasGroup>();
            view.spriteCanvasGroup = new GameObject("Sprite").AddComponent<CanvasGroup>();
            view.lineText = new GameObject("Line").AddComponent<Text>();
            view.characterNameText = new GameObject("Name").AddComponent<Text>();
            view.autoAdvance = true;
            go.SetActive(true);
            var finished = 0;
            var interrupts = 0;
            view.requestInterrupt = () => interrupts++;

            view.RunLine(Line("Tony: Welcome!"), () => finished++);
            // After 0.7 seconds the fade-in has finished: both groups sit at alpha 1 and raycasts
            // are blocked. The finish callback has not run yet, because the line is still in its
            // hold.
            Engine.RunSeconds(0.7f);
            Assert.Equal(("Tony", "Welcome!"), (view.characterNameText.text, view.lineText.text));
            Assert.Equal((1f, 1f), (view.canvasGroup.alpha, view.textCanvasGroup.alpha));
            Assert.True(view.canvasGroup.blocksRaycasts);
            Assert.Equal(0, finished);
            // A continue click only calls requestInterrupt, once. The finish callback still comes
            // from the hold running out within the next second.
            view.OnContinueClicked();
            Assert.Equal(1, interrupts);
            Engine.RunSeconds(1f);
            Assert.Equal(1, finished);

            // DialogueComplete fades the whole group to alpha 0 within 0.3 seconds.
            view.DialogueComplete();
            Engine.RunSeconds(0.3f);
            Assert.Equal(0f, view.canvasGroup.alpha);
        }

        static DialogueBox BubblePrefab()
        {
            // One prefab carries both the Text and the CanvasGroup that the bubble uses.
            var box = Engine.NewPrefab("Bubble", typeof(Canvas), typeof(CanvasGroup), typeof(DialogueBox), typeof(Text));
            box.GetComponent<DialogueBox>().DialogueText = box.GetComponent<Text>();
            box.GetComponent<DialogueBox>().TextPanelCanvasGroup = box.GetComponent<CanvasGroup>();
            return box.GetComponent<DialogueBox>();
        }

        [Fact]
        public void SpeechBubblesShowTheNpcsLinesInTurnAndTonysDiscountThenGoAway()
        {
            var npc = Make<NPCDialogueDisplayer>("Npc");
            npc.dialogueBoxPrefab = BubblePrefab();
            npc.offset = npc.transform;
            var lines = Asset<DialogueData>(d =>
            {
                d.dialogueLines = new List<LocalizedString> { new LocalizedString("Npc", "Hi"), new LocalizedString("Npc", "Bye") };
                d.delayAfterSay = 0.5f;
            });
            var tony = Make<TonyDialogueDisplayer>("Tony");
            tony.DialogueBoxPrefab = BubblePrefab();
            tony.Offset = tony.transform;

            // Both speakers start at once, and each bubble shows its first text right away. Tony's
            // format string gets 15, giving "Save 15%".
            npc.Say(lines);
            tony.Say("Save {0}%", 15);
            Assert.Equal("Hi", npc.GetComponentInChildren<DialogueBox>().DialogueText.text);
            Assert.Equal("Save 15%", tony.GetComponentInChildren<DialogueBox>().DialogueText.text);
            // By 3.3 seconds the NPC has moved to its second line, while Tony's single line has
            // already ended.
            Engine.RunSeconds(3.3f);
            Assert.Equal("Bye", npc.GetComponentInChildren<DialogueBox>().DialogueText.text);
            Assert.False(tony.IsPlaying);
            // After 4 more seconds the NPC's sequence is over and its bubble object has been
            // destroyed.
            Engine.RunSeconds(4f);

            Assert.False(npc.IsPlaying);
            Assert.Null(npc.GetComponentInChildren<DialogueBox>());

            // Said again while still talking, both carry on and still go away.
            npc.Say(lines);
            tony.Say("Hi");
            Engine.RunSeconds(1f);
            // Saying again mid-line must not leave either speaker stuck; eight seconds later both
            // have stopped and no bubble remains.
            npc.Say(lines);
            tony.Say("Bye");
            Engine.RunSeconds(8f);
            Assert.False(npc.IsPlaying || tony.IsPlaying);
            Assert.Null(npc.GetComponentInChildren<DialogueBox>());
        }
    }
}
