/*
 * Icon kinds with fixed integer values 0 to 2, so stored numbers keep their meaning if entries are
 * reordered.
 */
namespace TALNENIX.UI
{
    public enum IconType
    {
        Relic = 0,
        Curse = 1,
        Shine = 2
    }
}
