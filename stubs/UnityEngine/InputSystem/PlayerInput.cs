// Stand-in for the Input System's PlayerInput component and EnhancedTouch: a PlayerInput enables its
// actions asset while enabled, relays every callback of those actions to onActionTriggered, and pairs
// devices when its control scheme is switched. EnhancedTouch.Touch.activeTouches lists, for the current
// frame, the touches of each Touchscreen with their phase (Began, Moved, Stationary, Ended) worked
// out at the input update from the touch controls' press and position.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum TouchPhase { None, Began, Moved, Ended, Canceled, Stationary }

    public partial class PlayerInput : MonoBehaviour
    {
        static readonly List<PlayerInput> enabledPlayers = new List<PlayerInput>();

        [SerializeField] InputActionAsset m_Actions;
        [NonSerialized] readonly List<InputDevice> pairedDevices = new List<InputDevice>();
        [NonSerialized] string controlScheme;

        public static ReadOnlyArray<PlayerInput> all => new ReadOnlyArray<PlayerInput>(enabledPlayers.ToArray());

        /// <summary>
        /// Every enabled player whose asset owns the action gets this callback here, whatever its
        /// notification behavior; in Unity onActionTriggered fires only under Invoke C Sharp
        /// Events.
        /// </summary>
        public event Action<InputAction.CallbackContext> onActionTriggered;

        public InputActionAsset actions
        {
            get => m_Actions;
            set
            {
                if (isActiveAndEnabled) m_Actions?.Disable();
                m_Actions = value;
                if (isActiveAndEnabled) m_Actions?.Enable();
            }
        }

        public ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(pairedDevices.ToArray());

        public string currentControlScheme => controlScheme;

        /// <summary>
        /// Any scheme name and any devices are accepted and true is returned here; Unity checks the
        /// devices against the asset's control scheme and returns false when they do not fit.
        /// </summary>
        public bool SwitchCurrentControlScheme(string controlScheme, params InputDevice[] devices)
        {
            this.controlScheme = controlScheme;
            pairedDevices.Clear();
            pairedDevices.AddRange(devices.Where(d => d != null));
            return true;
        }

        void OnEnable()
        {
            enabledPlayers.Add(this);
            m_Actions?.Enable();
        }

        void OnDisable()
        {
            enabledPlayers.Remove(this);
            m_Actions?.Disable();
        }

        internal static void ActionTriggered(InputAction.CallbackContext context)
        {
            foreach (var player in enabledPlayers.ToArray())
                if (player.m_Actions != null && context.action.actionMap?.asset == player.m_Actions)
                    player.onActionTriggered?.Invoke(context);
        }

        internal static void ClearAll() => enabledPlayers.Clear();
    }
}

namespace UnityEngine.InputSystem.EnhancedTouch
{
    public static partial class EnhancedTouchSupport
    {
        public static bool enabled { get; private set; }

        public static void Enable() => enabled = true;

        public static void Disable() => enabled = false;
    }

    public partial class Finger
    {
        internal Finger(Touchscreen screen, int index)
        {
            this.screen = screen;
            this.index = index;
        }

        public Touchscreen screen { get; }

        public int index { get; }
    }

    public partial struct Touch
    {
        static Touch[] frameTouches = Array.Empty<Touch>();

        public TouchPhase phase { get; private set; }

        public Vector2 screenPosition { get; private set; }

        public Finger finger { get; private set; }

        public static ReadOnlyArray<Touch> activeTouches
        {
            get
            {
                if (!EnhancedTouchSupport.enabled) throw new InvalidOperationException("Enhanced touch support has not been enabled; call EnhancedTouchSupport.Enable()");
                return new ReadOnlyArray<Touch>(frameTouches);
            }
        }

        internal static void UpdateTouches(IEnumerable<Touchscreen> screens)
        {
            var list = new List<Touch>();
            foreach (var screen in screens)
            {
                var touches = screen.touches;
                for (int i = 0; i < touches.Count; i++)
                {
                    bool down = touches[i].press.isPressed;
                    var position = touches[i].position.ReadValue();
                    bool was = screen.wasDown[i];
                    if (down || was)
                    {
                        var phase = !was ? TouchPhase.Began : !down ? TouchPhase.Ended
                            : position != screen.lastPosition[i] ? TouchPhase.Moved : TouchPhase.Stationary;
                        list.Add(new Touch { phase = phase, screenPosition = position, finger = screen.fingers[i] });
                    }
                    screen.wasDown[i] = down;
                    screen.lastPosition[i] = position;
                }
            }
            frameTouches = list.ToArray();
        }
    }
}
