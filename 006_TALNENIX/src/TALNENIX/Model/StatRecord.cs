/*
 * Computes and caches the live value of one stat from a runtime definition and per-operator
 * modifier collections. Changes to the definition's value, and each Set or Remove on a collection,
 * call OnNext. OnNext applies the operators in StatsSetting order, caps the result at the
 * definition maximum, stores it in a pooled selector and publishes it on OnValueChanged. GetValue
 * returns the cached result or, given modifier-id filters, recomputes using only the matching
 * modifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using Dradaria;
using R3;
using UnityEngine;
using UnityEngine.Pool;

namespace TALNENIX.Model
{
    public class StatRecord : IDisposable
    {
        private readonly CompositeDisposable subscriptions = new CompositeDisposable();
        protected Dictionary<OperatorType, SimpleStatModifierCollection> modifierCollections;
        /// <summary>
        /// Result of the last recompute; it stays null until the first one, and GetValue needs it
        /// to be set.
        /// </summary>
        protected StatValueSelector value;
        public RuntimeStatDefinition Definition { get; private set; }
        public Subject<StatValueSelector> OnValueChanged => onValueChanged;
        
        private Subject<StatValueSelector> onValueChanged = new Subject<StatValueSelector>();
        
        /// <summary>
        /// Shared by all records, with an initial capacity of 10, up to 10000 idle selectors and
        /// checks on release. The previous selector returns here on each recompute, so
        /// OnValueChanged listeners should read the value during the notification instead of
        /// keeping the instance.
        /// </summary>
        private static readonly ObjectPool<StatValueSelector> valuePool = new ObjectPool<StatValueSelector>(
            () => new StatValueSelector(),
            null,
            null,
            null,
            true,
            10,
            10000
        );

        /// <summary>
        /// A null definition leaves the record without one, and the warning appears only in play
        /// mode. An override is written into the definition before subscribing, and only Integer
        /// and Float definitions get a recompute subscription.
        /// </summary>
        public StatRecord(RuntimeStatDefinition definition, StatValueSelector definitionOverride = null)
        {
            if (definition == null)
            {
                if (Application.isPlaying)
                {
                    D.Warn("Cannot initialize stat record with a blank definition");
                }

                return;
            }
            
            Definition = definition;
            
            if (definitionOverride != null)
            {
                Definition.SetValue(definitionOverride);
            }

            switch (Definition.Type)
            {
                case StatValueType.Integer:
                    Definition.ValueInteger.Subscribe(_ => OnNext()).AddTo(subscriptions);
                    break;
                case StatValueType.Float:
                    Definition.ValueFloat.Subscribe(_ => OnNext()).AddTo(subscriptions);
                    break;
            }
        }

        public void OnNext()
        {
            CalculateValue();
        }

        private void CalculateValue()
        {
            // Example with the default order: base 100 with an Add of 20 and a Multiply of 0.5
            // gives (100 + 20) * 1.5 = 180, which a MaxValue of 150 then caps to 150.
            var nextValue = Definition.Value;
        
            foreach (var operation in StatsSetting.Current.operators)
            {
                nextValue = GetModifierCollection(operation).ModifyValue(nextValue);
            }
            
            if (Definition.HasMaxValue)
            {
                nextValue = Mathf.Min(nextValue, Definition.MaxValue);
            }
            
            // 이전 값을 풀에 반환
            if (value != null)
            {
                valuePool.Release(value);
            }
            
            // 풀에서 새로운 값 가져오기
            value = valuePool.Get();
            // The type is set first because SetValue picks the integer or float slot from it; an
            // Integer stat truncates, so 180.7 becomes 180.
            value.type = Definition.Type;
            value.SetValue(nextValue);
            
            OnValueChanged.OnNext(value);
        }

        /// <summary>
        /// With no filters, or only empty filter sequences, returns the cached value. Otherwise it
        /// recomputes from the definition value, summing per operator only ids that are in the only
        /// list and not in the except list, with the same cap and integer truncation. An operator
        /// whose modifiers are all filtered out gets a total of 0, which leaves the value unchanged
        /// for each of the five operators, since Divide turns 0 into 1.
        /// </summary>
        public float GetValue(IEnumerable<string> onlyModifierIds = null, IEnumerable<string> exceptModifierIds = null)
        { 
            var nextValue = value.GetValue(); // 가급적 최종 value는 돌려주자
            var hasOnlyFilter = onlyModifierIds != null && onlyModifierIds.Any();
            var hasExceptFilter = exceptModifierIds != null && exceptModifierIds.Any();
            
            // 필터가 필요없으면 그냥 캐싱된 값 돌려주기.
            if (!hasOnlyFilter && !hasExceptFilter)
            {
                return nextValue.isFloat ? nextValue.GetFloat() : nextValue.GetInt();
            }
            
            // 필터가 있으면 값을 다시 계산
            var nextValueFinalFloat = Definition.Value;
            
            foreach (var operation in StatsSetting.Current.operators)
            {
                var modifierCollection = GetModifierCollection(operation);

                if (modifierCollection.ListValues.Count == 0)
                {
                    continue;
                }

                // 필터 적용하여 수정자 값 계산
                HashSet<string> onlySet = onlyModifierIds != null ? new HashSet<string>(onlyModifierIds) : null;
                HashSet<string> exceptSet = exceptModifierIds != null ? new HashSet<string>(exceptModifierIds) : null;
                float filteredValue = 0;

                foreach (var modifier in modifierCollection.ListValues)
                {
                    // 특정 ID만 허용 조건이 있고, 현재 수정자 ID가 포함되지 않으면 건너뜀
                    if (onlySet != null && !onlySet.Contains(modifier.id))
                        continue;
                
                    // 제외할 ID 목록에 있으면 건너뜀
                    if (exceptSet != null && exceptSet.Contains(modifier.id))
                        continue;

                    // 필터를 통과한 수정자값만 합산
                    filteredValue += modifier.value;
                }

                nextValueFinalFloat = modifierCollection.CalculateModifiedValue(nextValueFinalFloat, operation, filteredValue);
            }
            
            if (Definition.HasMaxValue)
            {
                nextValueFinalFloat = Mathf.Min(nextValueFinalFloat, Definition.MaxValue);
            }
            
            // 반환 타입 맞추기
            nextValueFinalFloat = nextValue.isFloat ? nextValueFinalFloat : (int)nextValueFinalFloat;

            return nextValueFinalFloat;
        }
        
        /// <summary>
        /// The first use of an operator creates its collection, and the Set then triggers a
        /// recompute through the subscription made there.
        /// </summary>
        public void SetModifier(string id, OperatorType operation, float value)
        {
            GetModifierCollection(operation).Set(id, value);
        }

        public void RemoveModifier(string id, OperatorType operation)
        {
            GetModifierCollection(operation).Remove(id);
        }

        private SimpleStatModifierCollection GetModifierCollection(OperatorType operation)
        {
            if (modifierCollections == null)
            {
                modifierCollections = new Dictionary<OperatorType, SimpleStatModifierCollection>();
            }

            if (!modifierCollections.TryGetValue(operation, out var collection))
            {
                collection = new SimpleStatModifierCollection(operation);
                modifierCollections[operation] = collection;
            
                // These subscriptions make each Set and Remove recompute the stat; they end when
                // the record is disposed.
                collection.OnModifierAdded.Subscribe(_ => OnNext()).AddTo(subscriptions);
                collection.OnModifierRemoved.Subscribe(_ => OnNext()).AddTo(subscriptions);
            }

            return collection;
        }

        /// <summary>
        /// Ends the subscriptions and the value subject, returns the cached selector to the pool
        /// and drops the collections, so GetValue has no cached value afterwards.
        /// </summary>
        public void Dispose()
        {
            subscriptions?.Dispose();
            OnValueChanged?.Dispose();
            
            if (value != null)
            {
                valuePool.Release(value);
                value = null;
            }
            
            if (modifierCollections != null)
            {
                modifierCollections.Clear();
                modifierCollections = null;
            }
        }
    }
}
