/*
 * A stats modifier that also carries a serializable list of modifier data entries.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using Welnoria.Stats;
using UnityEngine.Localization;

namespace TALNENIX.Model
{
    public class StatModifierLocalized : StatsModifier
    {
        public List<StatModifierData> Modifiers = new List<StatModifierData>();
    }
}
