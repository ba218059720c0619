/*
 * Runtime set of stats built from an IStatContainer: each definition becomes a StatRecord keyed by
 * its id, modifiers are routed to records by id, and every record change is rebroadcast through
 * one shared subject.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using ObservableCollections;
using R3;
using UnityEngine;

namespace TALNENIX.Model
{
    [Serializable]
    public class RuntimeStatsContainer
    {
        // Runtime containers

        public string Id;
        public List<RuntimeStatDefinition> Definitions = new();
        public SerializableDictionary<string, StatRecord> Records = new SerializableDictionary<string, StatRecord>();
        public Subject<StatRecord> OnStatChanged = new Subject<StatRecord>();

        public RuntimeStatsContainer()
        {
        }

        /// <summary>
        /// Only this constructor runs SetUp; the parameterless one leaves Records empty with
        /// nothing subscribed.
        /// </summary>
        public RuntimeStatsContainer(IStatContainer original)
        {
            Definitions = original.Definitions.Select(x => new RuntimeStatDefinition(x)).ToList();
            SetUp(original.Overrides);
        }

        public void SetModifier(string definitionId, string modifierId, OperatorType operation, float value)
        {
            Records[definitionId].SetModifier(modifierId, operation, value);
        }

        public void RemoveModifier(string definitionId, string modifierId, OperatorType operation)
        {
            Records[definitionId].RemoveModifier(modifierId, operation);
        }

        private void SetUp(List<StatValueSelector> Overrides)
        {
            for (int i = 0; i < Definitions.Count; i++)
            {
                var stat = Definitions[i];
                // Overrides pair with definitions by position; with 3 definitions and 1 override,
                // only the first record takes an override and the rest use their defaults.
                Records.TryAdd(stat.Id, Overrides.Count > i ? new StatRecord(stat, Overrides[i]) : new StatRecord(stat));
            }

            foreach (var record in Records.Values)
            {
                // Subscribes after all records exist, passing the record itself so listeners know
                // which stat changed.
                record.OnValueChanged.Subscribe(_ =>
                {
                    OnStatChanged.OnNext(record);
                });
            }
        }
    }
}
