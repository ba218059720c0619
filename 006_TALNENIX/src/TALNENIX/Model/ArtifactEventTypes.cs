/*
 * Artifact events: apply or remove a modifier, enhance, shred, or a new-status change.
 */
namespace TALNENIX.Model
{
    public enum ArtifactEventTypes
    {
        ApplyModifier,
        RemoveModifier,
        Enhance,
        Shred,
        NewStatusChanged,
    }
}
