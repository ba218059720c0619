/*
 * Curse kinds with explicit values; Plague is declared before Wither but holds 3 against Wither's
 * 2.
 */
namespace TALNENIX.Common
{
    public enum CurseType
    {
        CurseOfRust = 0,
        CurseOfSilence = 1,
        CurseOfPlague = 3,
        CurseOfWither = 2,
        CurseOfDeath = 4,
        CurseOfWeaken = 5,
        CurseOfFamine = 6,
    }
}
