/*
 * Armour stat type that keeps every StatLocalized behaviour without overriding anything.
 */
using Welnoria;
using Welnoria.Stats;
using UnityEngine;

namespace TALNENIX.Model
{
    public class ArmourStats : StatLocalized
    {
    }
}
