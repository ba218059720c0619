/*
 * Exercises the game's input glue against simulated devices. Boot builds the input manager with a
 * PlayerInput and a Confirm action bound to both Enter and the pad's south button. Each test then
 * changes device state with InputState.Change and steps the engine. Trigger creates an
 * InputActionTrigger while its object is inactive, so its action, device filter and events are in
 * place when it enables, and it records each performance by name. The confirm field is written by
 * Boot and read by Trigger, so Boot has to run before any Trigger call.
 */
using System.Collections.Generic;
using Dradaria.Common.Enum;
using Dradaria.Inputs;
using MoreMountains.TopDownEngine;
using TALNENIX.Common;
using TALNENIX.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Talnenix.Scripts
{
    /// <summary>The game's input glue on Dradaria's input layer: action triggers, device enablers and the on-screen stick, driven by input events.</summary>
    public class InputTriggerTests : ScriptsTest
    {
        InputAction confirm;

        /// <summary>The input manager the boot scene holds, with a "Confirm" action on Enter and the pad's south button.</summary>
        void Boot()
        {
            var asset = Asset<InputActionAsset>();
            // Enter and the gamepad's south button both perform this one action, so either device
            // can be pressed in the tests.
            confirm = asset.AddActionMap("UI").AddAction("Confirm", binding: "<Keyboard>/enter");
            confirm.AddBinding("<Gamepad>/buttonSouth");
            var go = new GameObject("Input");
            var player = go.AddComponent<PlayerInput>();
            player.actions = asset;
            var manager = go.AddComponent<InputDeviceManager>();
            Set(manager, "playerInput", player);
            Set(manager, "inputActionAsset", asset);
            Engine.Step();
        }

        public override void Dispose()
        {
            // OnAdd and OnRemove are static, so they are cleared here to keep handlers added
            // during this test from reaching the next one.
            InputDeviceManager.OnAdd = InputDeviceManager.OnRemove = null;
            base.Dispose();
        }

        InputActionTrigger Trigger(string name, List<string> performed, InputDeviceType device = InputDeviceType.None)
        {
            var go = new GameObject(name);
            // The object stays inactive while the fields are set, so the trigger first enables
            // with its action and device filter already assigned.
            go.SetActive(false);
            var trigger = go.AddComponent<InputActionTrigger>();
            Set(trigger, "inputAction", InputActionReference.Create(confirm));
            Set(trigger, "inputDeviceType", device);
            trigger.OnPerformed = new UnityEngine.Events.UnityEvent();
            trigger.OnPerformed.AddListener(() => performed.Add(name));
            trigger.OnPerformedWithContext = new UnityEngine.Events.UnityEvent<InputAction.CallbackContext>();
            go.SetActive(true);
            return trigger;
        }

        /// <summary>
        /// Three triggers share the Confirm action: one for any device, one for the gamepad only,
        /// and one ignored while paused. With the game paused and the keyboard in use, only Any is
        /// expected to fire.
        /// </summary>
        [Fact]
        public void PressedActionPerformsTheTriggersOfTheCurrentDeviceOnTheNextFrameAndATapOnThePromptDoesToo()
        {
            var keyboard = InputSystem.AddDevice<Keyboard>();
            Boot();
            var performed = new List<string>();
            var any = Trigger("Any", performed);
            Trigger("PadOnly", performed, InputDeviceType.Gamepad);
            var paused = Trigger("NotWhilePaused", performed);
            paused.IsIgnoredWhenGamePaused = true;
            var sounds = MoreMountains.Tools.MMSoundManager.Instance;
            any.performSoundClip = new AudioClip { name = "Confirm", length = 1 };
            GameManager.Instance.Pause();

            // Pressing Enter performs nothing in the same frame, and the triggers run on the next
            // step.
            InputState.Change(keyboard["enter"], 1f);
            Assert.Empty(performed);
            Engine.Step();
            Assert.Equal(new[] { "Any" }, performed);
            // Any's sound clip is expected to be the single sound playing on the UI track.
            Assert.Single(sounds.GetSoundsPlaying(MoreMountains.Tools.MMSoundManager.MMSoundManagerTracks.UI));
            InputState.Change(keyboard["enter"], 0f);

            // The prompt is built inactive, pointed at the Any trigger, then enabled. A
            // pointer-down on it counts as one more performance after a frame.
            var prompt = new GameObject("Prompt");
            prompt.SetActive(false);
            Set(prompt.AddComponent<InputKeyIndicator>(), "keyDisplayText", prompt.AddComponent<TextMeshProUGUI>());
            Set(prompt.GetComponent<InputKeyIndicator>(), "tochInputTrigger", any);
            prompt.SetActive(true);
            prompt.GetComponent<InputKeyIndicator>().OnPointerDown(new PointerEventData(null));
            Engine.Step();
            Assert.Equal(new[] { "Any", "Any" }, performed);
        }

        [Fact]
        public void DeviceEnablersShowTheirTargetsForTheirDeviceAndTheLatestEnablerWins()
        {
            var keyboard = InputSystem.AddDevice<Keyboard>();
            var pad = InputSystem.AddDevice<Gamepad>("Xbox Wireless Controller");
            Boot();
            // Pressing and releasing Enter first makes the keyboard the device in use before any
            // enabler exists.
            InputState.Change(keyboard["enter"], 1f);
            InputState.Change(keyboard["enter"], 0f);
            GameObject Enabler(InputDeviceType device, bool ignoreOthers)
            {
                var target = new GameObject(device + "Hint");
                var enabler = new GameObject(device + "Enabler");
                enabler.SetActive(false);
                var component = enabler.AddComponent<InputDeviceEnabler>();
                component.InputDeviceType = device;
                component.IsIgnoreOtherEnabler = ignoreOthers;
                component.targetList.Add(target);
                enabler.SetActive(true);
                return target;
            }
            // Both device enablers ignore other enablers, so each shows its target only for its
            // own device: keyboard hints on, pad hints off.
            var keys = Enabler(InputDeviceType.Keyboard, true);
            var buttons = Enabler(InputDeviceType.Gamepad, true);
            Assert.Equal((true, false), (keys.activeSelf, buttons.activeSelf));

            // A south-button press makes the pad the device in use and swaps the two targets.
            InputState.Change(pad.buttonSouth, 1f);
            InputState.Change(pad.buttonSouth, 0f);
            Assert.Equal((false, true), (keys.activeSelf, buttons.activeSelf));

            // Two any-device enablers that do not ignore others are created in turn. The later one
            // is expected to show its target and hide the earlier one's.
            var first = Enabler(InputDeviceType.None, false);
            var second = Enabler(InputDeviceType.None, false);
            Assert.Equal((false, true), (first.activeSelf, second.activeSelf));
        }

        [Fact]
        public void OnScreenStickTurnsATouchDragIntoClampedMovementAndResetsOnRelease()
        {
            var finger = InputSystem.AddDevice<Touchscreen>().touches[0];
            Boot();
            var input = Make<TALNENIXInputManager>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = Make<Canvas>("Canvas");
            var go = new GameObject("Stick", typeof(RectTransform));
            go.SetActive(false);
            go.transform.SetParent(canvas.transform);
            var stick = go.AddComponent<TALNENIXOnScreenStick>();
            go.AddComponent<TALNENIXPrimaryMovementInputInvoker>();
            Set(stick, "background", new GameObject("Background", typeof(RectTransform)).transform);
            Set(stick, "handle", new GameObject("Handle", typeof(RectTransform)).transform);
            // A zero drag threshold lets the first movement count at once.
            Set(stick, "dragThreshold", 0f);
            Set(stick, "stickType", TALNENIXOnScreenStick.ScreenStickType.Dynamic);
            go.SetActive(true);
            var background = GameObject.Find("Background").GetComponent<RectTransform>();

            // The touch lands at (100,100), then moves to (130,140). The offset (30,40) has length
            // 50, and dividing by 50 gives the movement (0.6,0.8), which matches a stick range of
            // 50.
            InputState.Change(finger.position, new Vector2(100f, 100f));
            InputState.Change(finger.press, 1f);
            Engine.Step();
            InputState.Change(finger.position, new Vector2(130f, 140f));
            Engine.Step();
            Assert.Equal(new Vector2(0.6f, 0.8f), input.PrimaryMovement);
            var placed = background.anchoredPosition;
            // At (200,100) the offset is (100,0). Movement clamps to (1,0), the handle stops at
            // 50, and the background moves the other 50.
            InputState.Change(finger.position, new Vector2(200f, 100f));
            Engine.Step();
            Assert.Equal(new Vector2(1f, 0f), input.PrimaryMovement);
            Assert.Equal(new Vector2(50f, 0f), GameObject.Find("Handle").GetComponent<RectTransform>().anchoredPosition);
            // A dynamic stick's background follows the finger as far as it goes past the range.
            Assert.Equal(placed + new Vector2(50f, 0f), background.anchoredPosition);
            // At (210,100) the finger is 110 from the start, 60 past the range of 50, so the
            // background has moved 60 in all.
            InputState.Change(finger.position, new Vector2(210f, 100f));
            Engine.Step();
            Assert.Equal(placed + new Vector2(60f, 0f), background.anchoredPosition);

            // Lifting the finger zeroes movement and magnitude and returns the background to where
            // it was first placed.
            InputState.Change(finger.press, 0f);
            Engine.Step();
            Assert.Equal(Vector2.zero, input.PrimaryMovement);
            Assert.Equal(0f, stick.Magnitude);
            Assert.Equal(placed, background.anchoredPosition);
        }
    }
}
