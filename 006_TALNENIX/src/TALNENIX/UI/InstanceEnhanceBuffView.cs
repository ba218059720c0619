/*
 * Lists the instance enhancements applied while the view is enabled, one row per distinct
 * enhancement id together with how many times it was applied. Each InstanceEnhanceApplyEvent
 * either increments or creates a history entry keyed by data.Id, then redraws the list. Rows are
 * instantiated from Prefab under Container only when more are needed, and surplus rows are hidden
 * rather than destroyed. Events are received only between OnEnable and OnDisable, so applications
 * made while the view is disabled are not counted.
 */
using System;
using System.Collections.Generic;
using TALNENIX.Model;
using UnityEngine;

namespace TALNENIX.UI
{
    public class InstanceEnhanceBuffView : MonoBehaviour
    {
        /// <summary>
        /// Pairs the first data object seen for an id with its application count.
        /// </summary>
        private class InstanceEnhanceHistory
        {
            public InstanceEnhanceData TargetData;
            public int Count;
        }
        
        public Transform Container;
        public InstanceEnhanceController Prefab;

        /// <summary>
        /// Pool of rows, created lazily on the first redraw. The pool only grows.
        /// </summary>
        private List<InstanceEnhanceController> _items;

        /// <summary>
        /// Keyed by enhancement id and created once in Awake, so counts persist across disable and
        /// re-enable.
        /// </summary>
        private Dictionary<string, InstanceEnhanceHistory> _instanceEnhances;

        private void Awake()
        {
            _instanceEnhances = new Dictionary<string, InstanceEnhanceHistory>();
        }

        private void OnEnable()
        {
            InstanceEnhanceApplyEvent.Register(OnInstanceEnhanceApply);
        }
        
        private void OnDisable()
        {
            InstanceEnhanceApplyEvent.Unregister(OnInstanceEnhanceApply);
        }

        private void UpdateView()
        {
            var instanceEnhanceNum = _instanceEnhances.Keys.Count;
            // Row i shows the i-th history in the dictionary's enumeration order.
            var instanceEnhanceHistories = new List<InstanceEnhanceHistory>(_instanceEnhances.Values);
            
            GenerateItems(instanceEnhanceNum);

            for (int i = 0; i < _items.Count; i++)
            {
                if (i < instanceEnhanceNum)
                {
                    _items[i].Draw(instanceEnhanceHistories[i].TargetData, instanceEnhanceHistories[i].Count);
                }
                else
                {
                    _items[i].Hide();
                }
            }
        }

        /// <summary>
        /// Example: with 2 rows and num 5, three rows are instantiated. With num 1 nothing is
        /// created, and UpdateView hides the extra row.
        /// </summary>
        private void GenerateItems(int num)
        {
            if (_items == null)
            {
                _items = new List<InstanceEnhanceController>();
            }

            if (_items.Count < num)
            {
                var instanceNumToGenerate = num - _items.Count;
                for (int i = 0; i < instanceNumToGenerate; i++)
                {
                    var instance = Instantiate(Prefab, Container);
                    _items.Add(instance);
                }
            }
        }

        private void WriteInstanceEnhanceHistory(InstanceEnhanceData data)
        {
            // A repeated id only bumps the count. The stored TargetData stays the first one seen.
            if (_instanceEnhances.TryGetValue(data.Id, out var history))
            {
                history.Count += 1;
                
            }
            else
            {
                _instanceEnhances.Add(data.Id, new InstanceEnhanceHistory
                {
                    TargetData = data,
                    Count = 1
                });
            }
            
            UpdateView();
        }

        private void OnInstanceEnhanceApply(InstanceEnhanceData instanceEnhanceData)
        {
            WriteInstanceEnhanceHistory(instanceEnhanceData);
        }
    }
}
