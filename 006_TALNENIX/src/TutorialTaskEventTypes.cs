/// <summary>
/// Tutorial task outcome events: Complete at 0 or Failed at 1.
/// </summary>
public enum TutorialTaskEventTypes
{
    Complete,
    Failed,
}
