/// <summary>
/// Tutorial lifecycle events Ready, Start, Complete, Failed and Skip, valued 0 to 4.
/// </summary>
public enum TutorialEventTypes
{
    Ready,
    Start,
    Complete,
    Failed,
    Skip,
}
