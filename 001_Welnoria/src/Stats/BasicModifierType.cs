/*
 * Kinds of stat modifier with explicit numbers, so reordering the members keeps each stored value.
 */
using UnityEngine;


using Welnoria.Helpers.Conveyor;
using Welnoria.Attributes;
using Welnoria.Events;

namespace Welnoria.Stats
{
    public enum BasicModifierType
    {
        Flat = 100,
        PercentAdd = 200,
        PercentMult = 300
    }
}
