using Welnoria;
using Welnoria.Stats;
using Welnoria.Stats.Events;
using UnityEngine;

namespace TALNENIX.Model
{
    /// <summary>
    /// No override, so it uses the base stat calculation.
    /// </summary>
    public class ArmourStats : StatLocalized
    {
    }
}
