/*
 * Device platform kinds; None is 0, so an unset field reads None.
 */
namespace TALNENIX.Common
{
    public enum DevicePlatformType
    {
        None,
        Mobile,
        Standalone, //? pc
        Xbox,
        PlayStation,
        Nintendo,
        Steam
    }
}
