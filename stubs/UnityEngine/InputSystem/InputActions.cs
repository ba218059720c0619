// Stand-in for the Input System's actions: assets of action maps, actions with bindings (plain or
// composite parts) that resolve to the controls of the devices that exist, enabling, the
// started/performed/canceled callbacks run when a bound control is actuated or released, binding
// edits (ChangeBinding().WithPath) and InputActionReference. Setup calls mirror
// InputActionSetupExtensions (AddActionMap, AddAction, AddBinding).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    [Serializable]
    public partial struct InputBinding
    {
        public string name { get; set; }
        public string path { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }

        public override string ToString() => path;
    }

    [Serializable]
    public sealed partial class InputAction
    {
        [SerializeField] string m_Name;
        [SerializeField] string m_Id = Guid.NewGuid().ToString();
        [SerializeField] internal List<InputBinding> m_Bindings = new List<InputBinding>();
        [NonSerialized] internal InputActionMap map;
        [NonSerialized] bool enabledValue;
        [NonSerialized] bool inProgress;
        [NonSerialized] InputControl active;

        public InputAction(string name = null, string binding = null)
        {
            m_Name = name;
            if (binding != null) m_Bindings.Add(new InputBinding { path = binding });
        }

        public string name => m_Name;

        public Guid id => Guid.Parse(m_Id);

        public InputActionMap actionMap => map;

        public bool enabled => enabledValue;

        public InputControl activeControl => active;

        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(m_Bindings.ToArray());

        /// <summary>The controls the bindings resolve to on the devices that exist now.</summary>
        public ReadOnlyArray<InputControl> controls =>
            new ReadOnlyArray<InputControl>(m_Bindings.Where(b => !b.isComposite)
                .SelectMany(b => InputSystem.Resolve(b.path, InputSystem.devices)).Distinct().ToArray());

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable()
        {
            if (enabledValue) return;
            enabledValue = true;
            InputSystem.enabledActions.Add(this);
        }

        /// <summary>
        /// An action in progress is reset without firing canceled. Unity cancels it and runs its
        /// canceled callbacks when it is disabled.
        /// </summary>
        public void Disable()
        {
            enabledValue = false;
            inProgress = false;
            active = null;
            InputSystem.enabledActions.Remove(this);
        }

        /// <summary>Runs when a control changed: actuation starts and performs the action, release cancels it.</summary>
        internal void ControlChanged(InputControl control)
        {
            if (!controls.Contains(control)) return;
            if (control.EvaluateMagnitude() > 0f)
            {
                active = control;
                if (!inProgress)
                {
                    inProgress = true;
                    Fire(started, InputActionPhase.Started);
                }
                Fire(performed, InputActionPhase.Performed);
            }
            else if (inProgress && control == active)
            {
                inProgress = false;
                Fire(canceled, InputActionPhase.Canceled);
                active = null;
            }
        }

        void Fire(Action<CallbackContext> callback, InputActionPhase phase)
        {
            var context = new CallbackContext(this, active, phase);
            callback?.Invoke(context);
            PlayerInput.ActionTriggered(context);
        }

        public override string ToString() => map != null ? $"{map.name}/{m_Name}" : m_Name;

        public partial struct CallbackContext
        {
            readonly InputAction actionValue;
            readonly InputControl controlValue;
            readonly InputActionPhase phaseValue;

            internal CallbackContext(InputAction action, InputControl control, InputActionPhase phase)
            {
                actionValue = action;
                controlValue = control;
                phaseValue = phase;
            }

            public InputAction action => actionValue;
            public InputControl control => controlValue;
            public InputActionPhase phase => phaseValue;
            public bool started => phaseValue == InputActionPhase.Started;
            public bool performed => phaseValue == InputActionPhase.Performed;
            public bool canceled => phaseValue == InputActionPhase.Canceled;
            public Type valueType => controlValue?.valueType;

            public object ReadValueAsObject() => controlValue?.ReadValueAsObject();

            public TValue ReadValue<TValue>() where TValue : struct
            {
                var value = controlValue?.ReadValueAsObject();
                if (value == null) return default;
                if (value is TValue typed) return typed;
                throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from control '{controlValue.path}' of type {value.GetType().Name}");
            }
        }
    }

    [Serializable]
    public sealed partial class InputActionMap
    {
        [SerializeField] internal string m_Name;
        [SerializeField] internal List<InputAction> m_Actions = new List<InputAction>();
        [NonSerialized] internal InputActionAsset owner;

        public string name => m_Name;

        public InputActionAsset asset => owner;

        public ReadOnlyArray<InputAction> actions => new ReadOnlyArray<InputAction>(m_Actions.ToArray());

        public void Enable() => m_Actions.ForEach(a => a.Enable());

        public void Disable() => m_Actions.ForEach(a => a.Disable());
    }

    public partial class InputActionAsset : ScriptableObject
    {
        [SerializeField] internal List<InputActionMap> m_ActionMaps = new List<InputActionMap>();

        public ReadOnlyArray<InputActionMap> actionMaps => new ReadOnlyArray<InputActionMap>(m_ActionMaps.ToArray());

        /// <summary>By name ("Jump"), by "Map/Action", or by id.</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            var action = m_ActionMaps.SelectMany(m => m.m_Actions).FirstOrDefault(a =>
                string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(a.ToString(), actionNameOrId, StringComparison.OrdinalIgnoreCase) ||
                Guid.TryParse(actionNameOrId, out var id) && a.id == id);
            if (action == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'");
            return action;
        }

        public InputAction FindAction(Guid id) => m_ActionMaps.SelectMany(m => m.m_Actions).FirstOrDefault(a => a.id == id);

        public void Enable() => m_ActionMaps.ForEach(m => m.Enable());

        public void Disable() => m_ActionMaps.ForEach(m => m.Disable());
    }

    public partial class InputActionReference : ScriptableObject
    {
        [SerializeField] InputAction m_Action;

        public InputAction action => m_Action;

        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.m_Action = action;
            reference.name = action?.name;
            return reference;
        }
    }

    public static partial class InputActionSetupExtensions
    {
        public static InputActionMap AddActionMap(this InputActionAsset asset, string name)
        {
            var map = new InputActionMap { m_Name = name, owner = asset };
            asset.m_ActionMaps.Add(map);
            return map;
        }

        public static InputAction AddAction(this InputActionMap map, string name, string binding = null)
        {
            var action = new InputAction(name, binding) { map = map };
            map.m_Actions.Add(action);
            return action;
        }

        public static BindingSyntax AddBinding(this InputAction action, string path)
        {
            action.m_Bindings.Add(new InputBinding { path = path });
            return new BindingSyntax(action, action.m_Bindings.Count - 1);
        }

        public static BindingSyntax ChangeBinding(this InputAction action, int index)
        {
            if (index < 0 || index >= action.m_Bindings.Count) throw new ArgumentOutOfRangeException(nameof(index));
            return new BindingSyntax(action, index);
        }

        public partial struct BindingSyntax
        {
            readonly InputAction action;
            readonly int index;

            internal BindingSyntax(InputAction action, int index)
            {
                this.action = action;
                this.index = index;
            }

            public BindingSyntax WithPath(string path)
            {
                var binding = action.m_Bindings[index];
                binding.path = path;
                action.m_Bindings[index] = binding;
                return this;
            }
        }
    }
}
