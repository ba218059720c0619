/*
 * Three casting phases declared in order Start, Loop, End; Start is the zero default.
 */
namespace TALNENIX.World
{
    public enum CastingState
    {
        Start,
        Loop,
        End
    }
}
