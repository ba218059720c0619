using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.InputSystem;
using R3;

namespace TALNENIX.Common
{
    /// <summary>
    /// Extended input manager with TALNENIX-specific input handling
    /// </summary>
    public class TALNENIXInputManager : InputSystemManagerEventsBased
    {
        //***************************************************************
        // Variables
        //***************************************************************
        public Subject<Unit> UseGoldFishPower { get; } = new();

        //***************************************************************
        // Init
        //***************************************************************

        protected override void Awake()
        {
            base.Awake();
        }

        //***************************************************************
        // Input handling
        //***************************************************************

        /// <summary>
        /// Orders the input manager to process a new Aim value.
        /// </summary>
        /// <param name="context">Context.</param>
        public void OnAimDirection(InputAction.CallbackContext context)
        {
            // Check if the input device is a mouse
            if (context.control.device is Mouse)
            {
                // A mouse reports a screen position while other devices report a direction, so the
                // two need different handling.
                OnMouseAimInput(context);
            }
            else
            {
                OnDefaultAimInput(context);
            }
        }

        /// <summary>
        /// Handle input from non-mouse devices (gamepad, joystick, etc.)
        /// Uses the original direction calculation which is working fine for these devices
        /// </summary>
        private void OnDefaultAimInput(InputAction.CallbackContext context)
        {
            // Get the 2D vector from the controller/joystick input
            Vector2 rawInput = context.ReadValue<Vector2>();

            // Normalize the input to get direction
            Vector2 direction = rawInput.normalized;

            // Set the direction directly
            _secondaryMovement = direction;
        }

        /// <summary>
        /// Handle mouse input by calculating direction from center of screen to mouse cursor
        /// </summary>
        private void OnMouseAimInput(InputAction.CallbackContext context)
        {
            Vector2 rawInput = context.ReadValue<Vector2>();

            // A zero position is treated as no aim rather than as the bottom-left corner of the
            // screen.
            if (rawInput != Vector2.zero)
            {
                UpdateAimDirection(rawInput);
            }
            else
            {
                _secondaryMovement = Vector2.zero;
            }
        }

        /// <summary>
        /// Updates the aim direction from center to the given mouse position
        /// </summary>
        /// <param name="mousePosition">The current mouse position in screen coordinates</param>
        private void UpdateAimDirection(Vector2 mousePosition)
        {
            // Calculate screen center
            Vector2 screenCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

            // Calculate direction from center to mouse position
            Vector2 direction = (mousePosition - screenCenter).normalized;

            // Set the secondary movement (aim direction) for mouse
            _secondaryMovement = direction;
        }


        /// <summary>
        /// Orders the input manager to process a gold fish power.
        /// </summary>
        /// <param name="context">Context.</param>
        public void OnUseGoldFishPower(InputAction.CallbackContext context)
        {
            // Only the performed phase fires, so one press sends one event instead of one for each
            // of the started, performed and canceled phases.
            if (context.performed)
            {
                TriggerGoldFishPower();
            }
        }

        public void TriggerGoldFishPower()
        {
            UseGoldFishPower.OnNext(R3.Unit.Default);
        }

        /// <summary>
        /// Orders the input manager to open skill chart.
        /// </summary>
        /// <param name="context">Context.</param>
        public void OnOpenSkillChart(InputAction.CallbackContext context)
        {
            if (context.performed)
            {
                OpenSkillChart();
            }
        }

        public void OpenSkillChart()
        {
            // Check if popup is open or closed
            TALNENIX.UI.BasePopup popup = TALNENIX.Manager.PopupManager.GetPopup(PopupType.SkillChartPopup);
            // Only opens the popup and never closes it; a popup that is not registered is ignored.
            if (popup != null && !popup.IsOpen)
            {
                TALNENIX.Manager.PopupManager.OpenPopup(PopupType.SkillChartPopup);
            }
        }

        /// <summary>
        /// Orders the input manager to handle movement input
        /// </summary>
        /// <param name="value">Value.</param>
        public void SetPrimaryMovement(Vector2 value)
        {
            _primaryMovement = value;
        }
    }
}
