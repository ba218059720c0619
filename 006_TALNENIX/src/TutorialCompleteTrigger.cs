/// <summary>
/// Tutorial completion trigger: Auto at 0, the default, or Script at 1.
/// </summary>
public enum TutorialCompleteTrigger
{
    Auto,
    Script,
}
