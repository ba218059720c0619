using Welnoria;
using Welnoria.Attributes;
using Welnoria.Stats;
using UnityEngine;

namespace TALNENIX.Model
{
    public class HealthStats : StatLocalized
    {
    }
}
