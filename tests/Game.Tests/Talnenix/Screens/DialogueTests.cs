/*
 * The line views are checked with plain delegates as callbacks: TextLineView is given a line
 * directly, and DialogueManager starts and skips a dialogue built from the game's own view prefab.
 */
using TALNENIX.Manager;
using TALNENIX.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Yarn.Unity;
using Xunit;

namespace Game.Tests.Talnenix.Screens
{
    /// <summary>
    /// The dialogue line views. The Yarn stand-in runs a dialogue but has no lines to deliver, so the tests
    /// hand each view its line as the runner does.
    /// </summary>
    public class DialogueTests : ScreenTest
    {
        /// <summary>
        /// The line text is parsed as markup, so "Kiki: Hello there" yields the speaker "Kiki" and
        /// the line "Hello there".
        /// </summary>
        static LocalizedLine Line(string text) => new LocalizedLine { Text = new MarkupParseResult(text) };

        [Fact]
        public void TheLineViewFadesInTheSpeakerAndLineAndContinuingAsksTheRunnerForTheNextLine()
        {
            CanvasGroup group = null;
            Text line = null, name = null;
            GameObject next = null;
            var view = Scene<TextLineView>(v =>
            {
                Set(v, "canvasGroup", group = v.gameObject.AddComponent<CanvasGroup>());
                Set(v, "lineText", line = Child<Text>(v, "Line"));
                Set(v, "characterNameText", name = Child<Text>(v, "Name"));
                Set(v, "continueButton", next = Child<Transform>(v, "Continue").gameObject);
            });
            // These counters record completion callbacks and interrupt requests.
            int finished = 0, interrupts = 0;
            view.requestInterrupt = () => interrupts++;

            view.RunLine(Line("Kiki: Hello there"), () => finished++);
            // Half a second is enough for the fade-in to reach full alpha.
            Engine.RunSeconds(0.5f);
            Assert.Equal(("Kiki", "Hello there", 1f), (name.text, line.text, group.alpha));
            Assert.True(next.activeSelf);
            // Continuing only requests an interrupt. The line's own completion callback stays
            // uncalled even a second later.
            view.OnContinueClicked();
            Assert.Equal(1, interrupts);
            Engine.RunSeconds(1);
            Assert.Equal(0, finished);

            view.DismissLine(() => finished++);
            Engine.RunSeconds(0.2f);
            // Dismissing fades the group to zero and calls its callback once within 0.2 s.
            Assert.Equal((1, 0f), (finished, group.alpha));
        }

        [Fact]
        public void TheSkipButtonOfTheGamesDialogueViewEndsTheDialogueAndRemovesItsUi()
        {
            var prefab = Prefab<TALNENIXDialogueTextLineView>("Dialogue");
            (prefab.canvasGroup, prefab.textCanvasGroup, prefab.spriteCanvasGroup) = (prefab.gameObject.AddComponent<CanvasGroup>(), Child<CanvasGroup>(prefab, "Text"), Child<CanvasGroup>(prefab, "Sprite"));
            // The dialogue UI attaches under the manager's transform, so the instantiated view is
            // found among its children.
            var dialogue = Scene<DialogueManager>(m => (m.dialogueUIAttachment, m.dialogueRunner) = (m.transform, m.gameObject.AddComponent<DialogueRunner>()));
            dialogue.StartDialogue(prefab.gameObject, "Intro");
            Assert.True(dialogue.IsDialoguePlaying);

            dialogue.GetComponentInChildren<TALNENIXDialogueTextLineView>().OnSkipClicked();
            Engine.Step();
            Assert.False(dialogue.IsDialoguePlaying);
            // Skipping ends the dialogue and destroys the attached view.
            Assert.Null(dialogue.GetComponentInChildren<TALNENIXDialogueTextLineView>());
        }

    }
}
