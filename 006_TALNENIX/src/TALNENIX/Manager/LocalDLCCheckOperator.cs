/*
 * Implements IDLCCheckOperator for every platform without a dedicated check, reporting each SKU as
 * not owned after a one-frame delay. CheckMultipleDLCsAsync queries SKUs one after another and
 * keeps one result per distinct ID.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Dradaria;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class LocalDLCCheckOperator : IDLCCheckOperator
    {
        private DLCCheckManager _container;
        /// <summary>
        /// Until Initialize runs, the single query returns false and the batch query returns an
        /// empty dictionary.
        /// </summary>
        private bool _isInitialized = false;

        public void Initialize(DLCCheckManager container)
        {
            _container = container;
            _isInitialized = true;
            D.Log("LocalDLCCheckOperator 초기화 완료");
        }

        public async UniTask<bool> IsDLCOwnedAsync(string skuId)
        {
            if (!_isInitialized)
            {
                D.Warn("LocalDLCCheckOperator가 초기화되지 않았습니다.");
                return false;
            }

            // Each SKU waits one frame, so a batch of three SKUs takes three frames.
            await UniTask.DelayFrame(1);


            var currentCollection = _container.CurrentCollection;
            // Every SKU gets false here, whatever the collection holds.
            bool isOwned = false;

            D.Log($"Local DLC 체크 - SKU: {skuId}, Owned: {isOwned}");
            return isOwned;
        }

        public async UniTask<Dictionary<string, bool>> CheckMultipleDLCsAsync(List<string> skuIds)
        {
            if (!_isInitialized)
            {
                D.Warn("LocalDLCCheckOperator가 초기화되지 않았습니다.");
                return new Dictionary<string, bool>();
            }

            var results = new Dictionary<string, bool>();

            foreach (var skuId in skuIds)
            {
                // Skips duplicate IDs so that Add does not throw for a key already present.
                if (!results.ContainsKey(skuId))
                {
                    var isOwned = await IsDLCOwnedAsync(skuId);
                    results.Add(skuId, isOwned);
                }
            }

            return results;
        }
    }
}
