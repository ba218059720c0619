// Stand-in for the Input System's low-level state API (UnityEngine.InputSystem.LowLevel): InputState.Change
// writes a control at once and runs the actions bound to it; a state event taken from a device
// (StateEvent.From), written into (WriteValueIntoEvent) and queued (InputSystem.QueueEvent) is applied
// at the next input update.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.LowLevel;

namespace UnityEngine.InputSystem.LowLevel
{
    public static partial class InputState
    {
        public static void Change<TState>(InputControl control, TState state) where TState : struct
        {
            if (control == null) throw new ArgumentNullException(nameof(control));
            InputSystem.Change(control, state);
        }
    }

    public partial struct InputEventPtr
    {
        internal readonly StateEventData data;

        internal InputEventPtr(StateEventData data) { this.data = data; }
    }

    public static partial class StateEvent
    {
        /// <summary>An event holding the device's current state; dispose it when it has been queued.</summary>
        public static IDisposable From(InputDevice device, out InputEventPtr eventPtr)
        {
            var data = new StateEventData(device, null);
            foreach (var control in Collect(device, new List<InputControl>()))
                if (control.valueType != null) data.values[control] = control.ReadValueAsObject();
            eventPtr = new InputEventPtr(data);
            return data;
        }

        static List<InputControl> Collect(InputControl control, List<InputControl> list)
        {
            list.Add(control);
            foreach (var child in control.children) Collect(child, list);
            return list;
        }
    }

    internal sealed class StateEventData : IDisposable
    {
        internal readonly InputDevice device;
        internal readonly Dictionary<InputControl, object> values;

        internal StateEventData(InputDevice device, Dictionary<InputControl, object> values)
        {
            this.device = device;
            this.values = values != null ? new Dictionary<InputControl, object>(values) : new Dictionary<InputControl, object>();
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.InputSystem
{
    public static partial class InputControlExtensions
    {
        public static void WriteValueIntoEvent<TValue>(this InputControl control, TValue value, InputEventPtr eventPtr) where TValue : struct
        {
            if (eventPtr.data == null || control.device != eventPtr.data.device) throw new ArgumentException("The event is not a state event of the control's device");
            if (control.valueType != typeof(TValue)) throw new ArgumentException($"Control '{control.path}' holds {control.valueType?.Name}, not {typeof(TValue).Name}");
            eventPtr.data.values[control] = value;
        }
    }
}
