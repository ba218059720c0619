/*
 * Builds a lookup from ability Id to HeroAbility out of the assigned HeroAbilitySet, then
 * registers the singleton and raises Initialized, so callers should check Initialized before
 * reading AbilityTable.
 */
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Model;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class HeroAbilityManager : MMPersistentSingleton<HeroAbilityManager>
    {
        public HeroAbilitySet heroAbilitySet;

        public Dictionary<string, HeroAbility> AbilityTable { get; private set; } = new();

        private bool _initialized;
        public bool Initialized => _initialized;

        public void Init()
        {
            // Clearing first lets Init run again without stale entries; null abilities and null
            // Ids are skipped, and on a repeated Id the first one stays.
            AbilityTable.Clear();
            foreach (var ability in heroAbilitySet.Abilities)
            {
                if (ability == null || ability.Id == null) continue;

                if (!AbilityTable.ContainsKey(ability.Id))
                {
                    AbilityTable.Add(ability.Id, ability);
                }
                else
                {
                    D.Warn("Duplicated ability id: " + ability.Id);
                }
            }

            InitializeSingleton();
            _initialized = true;
        }
    }
}
