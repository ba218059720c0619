using Welnoria;
using Welnoria.Stats;
using Welnoria.Stats.Events;
using UnityEngine;

namespace TALNENIX.Model
{
    public class HealthRecoveryRateBonusStats : StatLocalized
    {
    }
}
