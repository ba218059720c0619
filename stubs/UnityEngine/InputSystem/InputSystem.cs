// Stand-in for Unity's Input System (UnityEngine.InputSystem): devices made in code
// (InputSystem.AddDevice) whose named controls hold values. InputState.Change writes a control and at
// once runs the enabled actions bound to it; queued state events are applied at the next input update
// (the player loop's PreUpdate), which also works out the EnhancedTouch touches of the frame. Binding
// paths "<Layout>/control/child" and "/DeviceName/control" resolve against the devices that exist.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Utilities;
using UnityEngine.StandIn;

namespace UnityEngine.InputSystem.Utilities
{
    public partial struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        readonly TValue[] array;

        public ReadOnlyArray(TValue[] array) { this.array = array; }

        public int Count => array?.Length ?? 0;

        public TValue this[int index] => (array ?? Array.Empty<TValue>())[index];

        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(array ?? Array.Empty<TValue>())).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace UnityEngine.InputSystem.Layouts
{
    /// <summary>Marks a string field as a control path picked in the inspector.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed partial class InputControlAttribute : Attribute { }
}

namespace UnityEngine.InputSystem
{
    public abstract partial class InputControl
    {
        readonly List<InputControl> childList = new List<InputControl>();

        public string name { get; internal set; }

        public InputControl parent { get; private set; }

        public InputDevice device => this as InputDevice ?? parent?.device;

        public string path => parent == null ? "/" + name : parent.path + "/" + name;

        public ReadOnlyArray<InputControl> children => new ReadOnlyArray<InputControl>(childList.ToArray());

        /// <summary>The child at a relative path such as "buttonSouth" or "dpad/up".</summary>
        public InputControl this[string path] => Find(path) ?? throw new KeyNotFoundException($"Cannot find control '{path}' as child of '{this}'");

        public virtual Type valueType => null;

        public virtual object ReadValueAsObject() => null;

        public virtual float EvaluateMagnitude() => -1f;

        /// <summary>Writes a value in the control's own type; another type is refused as the real state write refuses a mismatched format.</summary>
        internal virtual void WriteValue(object value) => throw new ArgumentException($"Control '{path}' has no state of its own to write");

        internal InputControl Find(string relativePath)
        {
            InputControl c = this;
            foreach (var part in relativePath.Split('/'))
            {
                if (part.Length == 0) continue;
                c = c.FindChild(part);
                if (c == null) return null;
            }
            return c;
        }

        internal virtual InputControl FindChild(string childName) =>
            childList.FirstOrDefault(c => string.Equals(c.name, childName, StringComparison.OrdinalIgnoreCase));

        internal TControl AddChild<TControl>(string childName) where TControl : InputControl, new()
        {
            var c = new TControl { name = childName, parent = this };
            childList.Add(c);
            c.Build();
            return c;
        }

        internal virtual void Build() { }

        public override string ToString() => path;
    }

    public abstract partial class InputControl<TValue> : InputControl where TValue : struct
    {
        internal TValue value;

        public TValue ReadValue() => value;

        public override Type valueType => typeof(TValue);

        public override object ReadValueAsObject() => value;

        internal override void WriteValue(object v)
        {
            if (!(v is TValue typed)) throw new ArgumentException($"Control '{path}' holds {typeof(TValue).Name}, not {v?.GetType().Name}");
            value = typed;
        }
    }

    public partial class InputDevice : InputControl
    {
        public string layout => GetType().Name;

        internal virtual void MakeCurrent() { }

        internal virtual void Removed() { }
    }

    public partial class Gamepad : InputDevice
    {
        public static Gamepad current { get; internal set; }

        public ButtonControl buttonNorth { get; private set; }
        public ButtonControl buttonSouth { get; private set; }
        public ButtonControl buttonWest { get; private set; }
        public ButtonControl buttonEast { get; private set; }
        public StickControl leftStick { get; private set; }
        public StickControl rightStick { get; private set; }
        public DpadControl dpad { get; private set; }

        /// <summary>
        /// Only the face buttons, two sticks and dpad are made, so "&lt;Gamepad&gt;/leftTrigger",
        /// "&lt;Gamepad&gt;/start" or "&lt;Gamepad&gt;/leftStick/x" find nothing here, unlike
        /// Unity's Gamepad layout.
        /// </summary>
        internal override void Build()
        {
            buttonNorth = AddChild<ButtonControl>("buttonNorth");
            buttonSouth = AddChild<ButtonControl>("buttonSouth");
            buttonWest = AddChild<ButtonControl>("buttonWest");
            buttonEast = AddChild<ButtonControl>("buttonEast");
            leftStick = AddChild<StickControl>("leftStick");
            rightStick = AddChild<StickControl>("rightStick");
            dpad = AddChild<DpadControl>("dpad");
        }

        internal override void MakeCurrent() => current = this;

        internal override void Removed() { if (current == this) current = null; }
    }

    /// <summary>Keys are made as buttons when a path names them ("space", "a", "enter").</summary>
    public partial class Keyboard : InputDevice
    {
        public static Keyboard current { get; internal set; }

        /// <summary>
        /// Any name, even one that is no key, gets a new button here, so no direct child lookup on
        /// this device fails; in Unity only the keyboard layout's keys exist.
        /// </summary>
        internal override InputControl FindChild(string childName) => base.FindChild(childName) ?? AddChild<ButtonControl>(childName);

        internal override void MakeCurrent() => current = this;

        internal override void Removed() { if (current == this) current = null; }
    }

    /// <summary>Buttons are made when a path names them ("leftButton").</summary>
    public partial class Mouse : InputDevice
    {
        public static Mouse current { get; internal set; }

        /// <summary>
        /// Every name, "position" and "scroll" included, is made a button here; in Unity those two
        /// are Vector2 controls and names outside the mouse layout find nothing.
        /// </summary>
        internal override InputControl FindChild(string childName) => base.FindChild(childName) ?? AddChild<ButtonControl>(childName);

        internal override void MakeCurrent() => current = this;

        internal override void Removed() { if (current == this) current = null; }
    }

    public partial class Touchscreen : InputDevice
    {
        const int TouchCount = 10;

        TouchControl[] touchArray;
        internal readonly bool[] wasDown = new bool[TouchCount];
        internal readonly Vector2[] lastPosition = new Vector2[TouchCount];
        internal readonly EnhancedTouch.Finger[] fingers = new EnhancedTouch.Finger[TouchCount];

        public ReadOnlyArray<TouchControl> touches => new ReadOnlyArray<TouchControl>(touchArray);

        internal override void Build()
        {
            touchArray = new TouchControl[TouchCount];
            for (int i = 0; i < TouchCount; i++)
            {
                touchArray[i] = AddChild<TouchControl>("touch" + i);
                fingers[i] = new EnhancedTouch.Finger(this, i);
            }
        }
    }

    public static partial class InputSystem
    {
        static readonly List<InputDevice> deviceList = new List<InputDevice>();
        static readonly List<StateEventData> queued = new List<StateEventData>();
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();

        static InputSystem()
        {
            Engine.Register(LoopStage.PreUpdate, Update);
            Engine.OnReset += Reset;
        }

        public static ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(deviceList.ToArray());

        public static TDevice AddDevice<TDevice>(string name = null) where TDevice : InputDevice, new()
        {
            // Each device is named after its type unless a name is given, so a second Gamepad is
            // also "Gamepad" and "/Gamepad/..." finds both; Unity makes names unique by appending
            // a number.
            var device = new TDevice { name = name ?? typeof(TDevice).Name };
            device.Build();
            deviceList.Add(device);
            device.MakeCurrent();
            return device;
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (!deviceList.Remove(device)) return;
            device.Removed();
        }

        public static InputControl FindControl(string path) => Resolve(path, deviceList).FirstOrDefault();

        public static void QueueEvent(InputEventPtr eventPtr)
        {
            if (eventPtr.data != null) queued.Add(new StateEventData(eventPtr.data.device, eventPtr.data.values));
        }

        /// <summary>The controls a binding path names among the given devices.</summary>
        internal static IEnumerable<InputControl> Resolve(string path, IEnumerable<InputDevice> among)
        {
            // Only "<Layout>/..." and "/DeviceName/..." forms are parsed here; wildcards such as
            // "*" and usages in braces, which Unity's control paths accept, are read as plain
            // names.
            if (string.IsNullOrEmpty(path)) yield break;
            string head, rest;
            bool byLayout = path.StartsWith("<");
            if (byLayout)
            {
                int close = path.IndexOf('>');
                if (close < 0) yield break;
                head = path.Substring(1, close - 1);
                rest = path.Substring(close + 1);
            }
            else
            {
                var parts = path.TrimStart('/').Split(new[] { '/' }, 2);
                head = parts[0];
                rest = parts.Length > 1 ? parts[1] : string.Empty;
            }
            foreach (var device in among.ToArray())
            {
                if (byLayout ? !IsLayout(device, head) : !string.Equals(device.name, head, StringComparison.OrdinalIgnoreCase)) continue;
                var control = device.Find(rest);
                if (control != null) yield return control;
            }
        }

        static bool IsLayout(InputDevice device, string layout)
        {
            for (var t = device.GetType(); t != typeof(InputControl); t = t.BaseType)
                if (string.Equals(t.Name, layout, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>A state write: the control takes the value, its device becomes current, bound actions run.</summary>
        internal static void Change(InputControl control, object value)
        {
            control.WriteValue(value);
            control.device?.MakeCurrent();
            foreach (var action in enabledActions.ToArray()) action.ControlChanged(control);
        }

        static void Update()
        {
            var events = queued.ToArray();
            queued.Clear();
            foreach (var e in events)
                foreach (var pair in e.values)
                    if (!Equals(pair.Key.ReadValueAsObject(), pair.Value)) Change(pair.Key, pair.Value);
            EnhancedTouch.Touch.UpdateTouches(deviceList.OfType<Touchscreen>());
        }

        static void Reset()
        {
            foreach (var device in deviceList.ToArray()) RemoveDevice(device);
            queued.Clear();
            enabledActions.Clear();
            PlayerInput.ClearAll();
            EnhancedTouch.EnhancedTouchSupport.Disable();
            EnhancedTouch.Touch.UpdateTouches(Enumerable.Empty<Touchscreen>());
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public partial class AxisControl : InputControl<float>
    {
        public override float EvaluateMagnitude() => Math.Abs(value);
    }

    public partial class ButtonControl : AxisControl
    {
        public bool isPressed => value >= 0.5f;
    }

    public partial class Vector2Control : InputControl<Vector2>
    {
        public override float EvaluateMagnitude() => value.magnitude;
    }

    public partial class StickControl : Vector2Control { }

    public partial class DpadControl : Vector2Control
    {
        public ButtonControl up { get; private set; }
        public ButtonControl down { get; private set; }
        public ButtonControl left { get; private set; }
        public ButtonControl right { get; private set; }

        /// <summary>
        /// The dpad's own Vector2 and its four buttons are stored apart, so pressing up leaves the
        /// dpad value unchanged here; in Unity the dpad value is read from these buttons.
        /// </summary>
        internal override void Build()
        {
            up = AddChild<ButtonControl>("up");
            down = AddChild<ButtonControl>("down");
            left = AddChild<ButtonControl>("left");
            right = AddChild<ButtonControl>("right");
        }
    }

    /// <summary>One finger slot of a touchscreen: pressed or not, and where.</summary>
    public partial class TouchControl : InputControl
    {
        public ButtonControl press { get; private set; }
        public Vector2Control position { get; private set; }

        /// <summary>
        /// A touch here has only press and position; Unity's touch controls also carry touchId,
        /// phase, delta and more.
        /// </summary>
        internal override void Build()
        {
            press = AddChild<ButtonControl>("press");
            position = AddChild<Vector2Control>("position");
        }
    }
}
