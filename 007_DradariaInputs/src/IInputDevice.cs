/*
 * Defines two input-device contracts: one reports an active flag and a name, and one has
 * initialize, per-frame update, device-change and dispose steps.
 */
using Dradaria.Common.Enum;
using UnityEngine.InputSystem;

namespace Dradaria.Inputs
{
    public interface IInputDeviceEnabler
    {
        bool IsActive { get; }
        string Name { get; }
    }

    public interface IInputDeviceOperator
    {
        void Initialize(PlayerInput input, InputActionAsset inputActionAsset);
        void Update();
        void OnDeviceChanged(InputDeviceType deviceType, GamepadType gamepadType);
        void Dispose();
    }
}
