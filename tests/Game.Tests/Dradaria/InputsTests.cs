using System;
using System.Collections.Generic;
using Dradaria.Common.Enum;
using Dradaria.Inputs;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Dradaria
{
    /// <summary>Dradaria's input layer: a scene holding an InputDeviceManager with its PlayerInput and action asset.</summary>
    public class InputsTests : EngineTest
    {
        InputActionAsset asset;
        InputAction jump, skill, look;
        PlayerInput player;
        InputDeviceManager manager;
        readonly List<(InputDeviceType, GamepadType)> broadcasts = new List<(InputDeviceType, GamepadType)>();

        /// <summary>
        /// InputDeviceChanged is static, so each test instance subscribes here and must unsubscribe
        /// in Dispose, or broadcasts from other tests would land in this list.
        /// </summary>
        public InputsTests() => InputDeviceManager.InputDeviceChanged += Record;

        public override void Dispose()
        {
            InputDeviceManager.InputDeviceChanged -= Record;
            // OnAdd and OnRemove are static too, and clearing them keeps one test's counters from
            // being bumped by another.
            InputDeviceManager.OnAdd = InputDeviceManager.OnRemove = null;
            base.Dispose();
        }

        void Record(InputDeviceType device, GamepadType pad) => broadcasts.Add((device, pad));

        /// <summary>The scene the manager boots in; Start runs on the first frame.</summary>
        void Boot()
        {
            // The Gamepad binding is added first so that bindings[0] is always the pad path the
            // face-button swap rewrites. The keyboard binding stays at index 1.
            asset = ScriptableObject.CreateInstance<InputActionAsset>();
            var map = asset.AddActionMap("Player");
            jump = map.AddAction("Jump", binding: "<Gamepad>/buttonSouth");
            jump.AddBinding("<Keyboard>/space");
            skill = map.AddAction("Skill", binding: "<Gamepad>/buttonWest");
            look = map.AddAction("Look", binding: "<Gamepad>/rightStick");
            var go = new GameObject("Input");
            player = go.AddComponent<PlayerInput>();
            player.actions = asset;
            manager = go.AddComponent<InputDeviceManager>();
            // Both fields must be in place before Engine.Step, which runs Start on the first
            // frame.
            Set(manager, "playerInput", player);
            Set(manager, "inputActionAsset", asset);
            Engine.Step();
        }

        static void Tap(InputControl button)
        {
            // A press followed by a release counts as input from that device and leaves the button
            // at rest for the next tap.
            InputState.Change(button, 1f);
            InputState.Change(button, 0f);
        }

        [Fact]
        public void DetectsDeviceAndPadBrandFromNamesAndBroadcastsChanges()
        {
            var keyboard = InputSystem.AddDevice<Keyboard>();
            InputSystem.AddDevice<Gamepad>("XInputControllerWindows");
            Boot();
            // The pad already attached at boot is broadcast from Start. "XInputControllerWindows"
            // names an Xbox pad, and with a pad current the cursor is hidden.
            Assert.Equal((InputDeviceType.Gamepad, GamepadType.Xbox), broadcasts[0]);
            Assert.False(Cursor.visible);

            Tap(InputSystem.AddDevice<Gamepad>("DualSenseGamepadHID").buttonSouth);
            Tap(keyboard["space"]);
            Tap(InputSystem.AddDevice<Gamepad>("Nintendo Switch Pro Controller").buttonSouth);

            // A keyboard broadcast carries the last pad brand instead of resetting it, which is
            // why Keyboard comes with PlayStation.
            Assert.Equal(new[]
            {
                (InputDeviceType.Gamepad, GamepadType.Xbox),
                (InputDeviceType.Gamepad, GamepadType.PlayStation),
                (InputDeviceType.Keyboard, GamepadType.PlayStation),
                (InputDeviceType.Gamepad, GamepadType.Switch),
            }, broadcasts);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        }

        [Fact]
        public void SwitchPadSwapsFaceButtonsAndXboxPadRestoresThem()
        {
            InputSystem.AddDevice<Gamepad>("Nintendo Switch Pro Controller");
            Boot();
            // A Switch pad swaps South with East and West with North on the Gamepad bindings only.
            // The keyboard binding keeps its path.
            Assert.Equal("<Gamepad>/buttonEast", jump.bindings[0].path);
            Assert.Equal("<Keyboard>/space", jump.bindings[1].path);
            Assert.Equal("<Gamepad>/buttonNorth", skill.bindings[0].path);

            Tap(InputSystem.AddDevice<Gamepad>("Xbox Wireless Controller").buttonEast);

            Assert.Equal(GamepadType.Xbox, manager.CurrentGamepadType);
            // Turning to a non-Switch pad puts the original paths back.
            Assert.Equal("<Gamepad>/buttonSouth", jump.bindings[0].path);
            Assert.Equal("<Gamepad>/buttonWest", skill.bindings[0].path);
        }

        sealed class Enabler : IInputDeviceEnabler
        {
            /// <summary>
            /// Settable so that the test can deactivate an enabler without removing it.
            /// </summary>
            public bool IsActive { get; set; } = true;
            public string Name => "enabler";
        }

        [Fact]
        public void LastActiveEnablerWinsUntilRemoved()
        {
            Boot();
            int added = 0, removed = 0;
            InputDeviceManager.OnAdd = () => added++;
            InputDeviceManager.OnRemove = () => removed++;
            var first = new Enabler();
            var second = new Enabler();
            manager.Add.OnNext(first);
            manager.Add.OnNext(second);

            // The later of two active enablers outranks the earlier one, and an inactive enabler
            // outranks nothing.
            Assert.True(manager.HasHigherPriorityEnabler(first));
            Assert.False(manager.HasHigherPriorityEnabler(second));
            second.IsActive = false;
            Assert.False(manager.HasHigherPriorityEnabler(first));
            second.IsActive = true;
            manager.Remove.OnNext(second);

            Assert.False(manager.HasHigherPriorityEnabler(first));
            // Removing the later enabler leaves one. OnAdd fired once per add and OnRemove once.
            Assert.Equal((1, 2, 1), (manager.Count, added, removed));
        }

        [Fact]
        public void TouchDragBecomesStickValueNormalizedValueAndMagnitude()
        {
            var finger = InputSystem.AddDevice<Touchscreen>().touches[0];
            Boot();
            var touch = manager.GetOperator<TouchInputOperator>();
            Assert.True(touch.IsTouchActive);
            Vector2 value = default, normalized = default;
            float magnitude = -1f;
            touch.OnTouchValueChanged += (_, v) => value = v;
            touch.OnTouchNormalizedValueChanged += (_, v) => normalized = v;
            touch.OnTouchMagnitudeChanged += (_, m) => magnitude = m;

            // The press frame records the start point. The value is the drag from that point, (30,
            // 40); divided by 100 it gives the normalized value (0.3, 0.4), with magnitude 0.5.
            InputState.Change(finger.position, new Vector2(100f, 100f));
            InputState.Change(finger.press, 1f);
            Engine.Step();
            InputState.Change(finger.position, new Vector2(130f, 140f));
            Engine.Step();
            Assert.Equal((30f, 40f), (value.x, value.y));
            Assert.Equal((0.3f, 0.4f), (normalized.x, normalized.y));
            Assert.Equal(0.5f, magnitude, 4);

            InputState.Change(finger.position, new Vector2(250f, 100f));
            Engine.Step();
            // A 150-unit drag leaves the normalized x unclamped at 1.5 but caps the magnitude at
            // 1.
            Assert.Equal((1.5f, 1f), (normalized.x, magnitude));
            Assert.Equal(new Vector2(250f, 100f), touch.CurrentTouchPosition);

            InputState.Change(finger.press, 0f);
            Engine.Step();
            // Lifting the finger zeroes both.
            Assert.Equal((0f, 0f), (normalized.magnitude, magnitude));
        }

        [Fact]
        public void IntroForcesGamepadSchemeOrElseKeyboardAndMouse()
        {
            var keyboard = InputSystem.AddDevice<Keyboard>();
            var mouse = InputSystem.AddDevice<Mouse>();
            Boot();
            var pad = InputSystem.AddDevice<Gamepad>("DualShock4GamepadHID");

            // With a pad attached, only the pad is paired under the Gamepad scheme. Once it is
            // gone, keyboard and mouse are paired together.
            manager.ForceControlSchemeForIntro();
            Assert.Equal("Gamepad", player.currentControlScheme);
            Assert.Equal(new InputDevice[] { pad }, player.devices);
            Assert.Equal((InputDeviceType.Gamepad, GamepadType.PlayStation), (manager.CurrentInputDeviceType, manager.CurrentGamepadType));

            InputSystem.RemoveDevice(pad);
            manager.ForceControlSchemeForIntro();
            Assert.Equal("Keyboard&Mouse", player.currentControlScheme);
            Assert.Equal(new InputDevice[] { keyboard, mouse }, player.devices);
            Assert.Equal(InputDeviceType.Keyboard, manager.CurrentInputDeviceType);
        }

        [Fact]
        public void PromptShowsTheIconOfTheCurrentDeviceAndBinding()
        {
            var keyboard = InputSystem.AddDevice<Keyboard>();
            Boot();
            var go = new GameObject("Prompt");
            // The prompt stays inactive until its fields are set, so they are in place when it is
            // enabled.
            go.SetActive(false);
            var text = go.AddComponent<TextMeshProUGUI>();
            go.AddComponent<LocalizeStringEvent>().StringReference = new LocalizedString("UI", "Jump");
            var indicator = go.AddComponent<InputKeyIndicator>();
            Set(indicator, "keyDisplayText", text);
            Set(indicator, "inputAction", InputActionReference.Create(jump));
            go.SetActive(true);
            Assert.Equal("<sprite name=\"Keyboard_space_Icon\"> Jump", text.text);

            foreach (var (pad, icon) in new[]
            {
                ("Xbox Wireless Controller", "Xbox_buttonSouth_Icon"),
                ("DualSenseGamepadHID", "PS_buttonSouth_Icon"),
                ("Nintendo Switch Pro Controller", "Nintendo_buttonEast_Icon"),
            })
            {
                Tap(InputSystem.AddDevice<Gamepad>(pad).buttonSouth);
                Assert.Equal($"<sprite name=\"{icon}\"> Jump", text.text);
            }

            // With no touch trigger the prompt hides itself on touch, and shows again on the next device.
            jump.AddBinding("<Touchscreen>/touch0/press");
            Tap(InputSystem.AddDevice<Touchscreen>().touches[0].press);
            Assert.False(go.activeSelf);
            Tap(keyboard["space"]);
            Assert.True(go.activeSelf);
            Assert.Equal("<sprite name=\"Keyboard_space_Icon\"> Jump", text.text);
        }

        [Fact]
        public void RelaysTheActionValueOntoTheTargetControl()
        {
            var pad = InputSystem.AddDevice<Gamepad>();
            Boot();
            var go = new GameObject("Relay");
            go.SetActive(false);
            var relay = go.AddComponent<InputActionRelay>();
            Set(relay, "targetInput", InputActionReference.Create(look));
            Set(relay, "targetInputPath", "<Gamepad>/leftStick");
            go.SetActive(true);
            Engine.Step();

            // The relay writes the look action's value onto the left stick, so the change shows on
            // the next read with no frame step.
            InputState.Change(pad.rightStick, new Vector2(0.5f, -0.25f));
            Assert.Equal(new Vector2(0.5f, -0.25f), pad.leftStick.ReadValue());
            InputState.Change(pad.rightStick, Vector2.zero);
            Assert.Equal(Vector2.zero, pad.leftStick.ReadValue());
        }
    }
}
