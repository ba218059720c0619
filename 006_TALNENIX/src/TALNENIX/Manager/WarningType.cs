/*
 * Two warning stages: FirstWarning at 0 and LastWarning at 1.
 */
namespace TALNENIX.Manager
{
    public enum WarningType
    {
        FirstWarning, LastWarning,
    }
}
