using Welnoria;
using Welnoria.Stats;
using UnityEngine;

namespace TALNENIX.Model
{
    public class HealthRecoveryRateBonusStats : StatLocalized
    {
    }
}
