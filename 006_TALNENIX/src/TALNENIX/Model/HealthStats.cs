using Welnoria;
using Welnoria.Attributes;
using Welnoria.Stats;
using Welnoria.Stats.Events;
using UnityEngine;

namespace TALNENIX.Model
{
    public class HealthStats : StatLocalized
    {
    }
}
