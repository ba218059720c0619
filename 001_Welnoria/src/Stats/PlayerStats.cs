/*
 * Player-specific stat type that adds nothing to StatsValue.
 */
using GD.MinMaxSlider;
using Welnoria.Attributes;
using UnityEngine;

namespace Welnoria.Stats
{
    public class PlayerStats : StatsValue
    {
    }
}
