/*
 * A StatLocalized subtype that adds no members of its own.
 */
namespace TALNENIX.Model
{
    public class MovementSpeedStats : StatLocalized
    {
    }
}
