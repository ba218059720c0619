/*
 * Player-specific modifier type that adds nothing to StatsModifier.
 */
using GD.MinMaxSlider;
using Welnoria.Attributes;
using UnityEngine;

namespace Welnoria.Stats
{
    public class PlayerModifiers : StatsModifier
    {
    }
}
