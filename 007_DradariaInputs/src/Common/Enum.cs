namespace Dradaria.Common.Enum
{
    /// <summary>
    /// Kind of input device. Playstation is another name callers use for a PlayStation pad, so it is
    /// the Gamepad value.
    /// </summary>
    public enum InputDeviceType
    {
        None,
        Keyboard,
        Gamepad,
        Touch,
        Playstation = Gamepad,
    }

    /// <summary>
    /// Gamepad brand. Dualshock (what detection yields) and PS4 are names of the PlayStation value, so a
    /// PlayStation pad gets the PlayStation button layout and icons.
    /// </summary>
    public enum GamepadType
    {
        None,
        Xbox,
        PlayStation,
        Switch,
        Dualshock = PlayStation,
        PS4 = PlayStation,
    }

    public enum PlatformType
    {
        Android,
    }

    /// <summary>Kind of notice; no caller names a value yet.</summary>
    public enum NoticeType
    {
    }
}
