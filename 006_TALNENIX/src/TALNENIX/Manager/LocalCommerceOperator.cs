/*
 * Simulates purchases without a store. Buying an item waits one second, adds its ID to an
 * in-memory set and writes the whole set to PlayerPrefs as one comma-joined string, which
 * initialization reads back. Purchase, ownership and redirect calls return false while
 * _isInitialized is unset, and InitializeAsync sets it only after awaiting UniTask.DelayFrame(0).
 * Ownership checks read only the in-memory set.
 */
#nullable enable
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TALNENIX.Common;
using Dradaria;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class LocalCommerceOperator : ICommerceOperator
    {
        /// <summary>
        /// Set by InitializeAsync; RedirectToProductAsync reads its current collection for product
        /// data.
        /// </summary>
        private CommerceManager? _container;
        private bool _isInitialized;
        
        // 구매한 아이템 목록 (PlayerPrefs에 저장됨)
        private HashSet<string> _purchasedItems = new();

        public async UniTask InitializeAsync(CommerceManager container)
        {
            _container = container;
            
            try
            {
                // 로컬 시뮬레이션이므로 바로 초기화 완료
                await UniTask.DelayFrame(0);
                
                // The flag is set before LoadPurchasedItems runs; if loading throws, the catch
                // clears it again.
                _isInitialized = true;
                D.Log($"LocalCommerceOperator 초기화 완료");
                
                // 저장된 데이터 로드 (PlayerPrefs 등)
                LoadPurchasedItems();
            }
            catch (System.Exception ex)
            {
                _isInitialized = false;
                D.Warn($"LocalCommerceOperator 초기화 중 오류 발생: {ex.Message}");
            }
        }

        public async UniTask<bool> PurchaseItemAsync(string productId)
        {
            if (!_isInitialized)
            {
                D.Warn("LocalCommerceOperator가 초기화되지 않았습니다.");
                return false;
            }

            try
            {
                // 구매 시뮬레이션 (1초 대기)
                await UniTask.Delay(1000);
                
                // 구매 목록에 추가
                _purchasedItems.Add(productId);
                // The set holds no duplicates, so buying an owned ID again only rewrites the same
                // saved string.
                SavePurchasedItems();
                
                D.Log($"로컬 아이템 구매 완료 - Product ID: {productId}");
                return true;
            }
            catch (System.Exception ex)
            {
                D.Warn($"로컬 아이템 구매 중 오류 발생: {ex.Message}");
                return false;
            }
        }

        public async UniTask<bool> IsItemOwnedAsync(string productId)
        {
            if (!_isInitialized)
            {
                D.Warn("LocalCommerceOperator가 초기화되지 않았습니다.");
                return false;
            }

            try
            {
                // No await runs in this method, so the result is ready as soon as the call
                // returns.
                bool isOwned = _purchasedItems.Contains(productId);
                D.Log($"로컬 아이템 체크 - Product ID: {productId}, Owned: {isOwned}");
                return isOwned;
            }
            catch (System.Exception ex)
            {
                D.Warn($"로컬 아이템 체크 중 오류 발생: {ex.Message}");
                return false;
            }
        }

        public async UniTask<Dictionary<string, bool>> CheckMultipleItemsAsync(List<string> productIds)
        {
            var results = new Dictionary<string, bool>();

            // Checked one after another; a repeated ID keeps one key, and an empty list gives an
            // empty dictionary.
            foreach (var productId in productIds)
            {
                var isOwned = await IsItemOwnedAsync(productId);
                results[productId] = isOwned;
            }

            return results;
        }

        public async UniTask<bool> RedirectToProductAsync(string productId)
        {
            if (!_isInitialized)
            {
                D.Warn("LocalCommerceOperator가 초기화되지 않았습니다.");
                return false;
            }

            try
            {
                // 로컬 환경에서는 실제 리다이렉트 대신 게임 내 상점으로 이동하는 시뮬레이션
                var productData = _container!.CurrentCollection.GetCommerceData(productId);
                // With no data for the ID, the cast of 0 is logged; the type is used only for the
                // log.
                var productType = (CommerceProductType)(productData?.productType ?? 0);
                
                D.Log($"로컬 상품 리다이렉트 시뮬레이션 - Product ID: {productId}, Type: {productType}");
                
                // 여기서는 시뮬레이션으로 성공 반환
                return true;
            }
            catch (System.Exception ex)
            {
                D.Warn($"로컬 상품 리다이렉트 중 오류 발생: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 저장된 구매 아이템 목록 로드
        /// </summary>
        private void LoadPurchasedItems()
        {
            // PlayerPrefs에서 구매 목록 로드
            var json = PlayerPrefs.GetString("LocalCommerce_PurchasedItems", "");
            // Example: a saved value of "a,,b" splits into "a", an empty piece and "b", and only
            // "a" and "b" are added; with no saved value nothing is added.
            if (!string.IsNullOrEmpty(json))
            {
                var items = json.Split(',');
                foreach (var item in items)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        _purchasedItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 구매 아이템 목록 저장
        /// </summary>
        private void SavePurchasedItems()
        {
            // PlayerPrefs에 구매 목록 저장
            var json = string.Join(",", _purchasedItems);
            // Example: a set holding "a" and "b" is stored as "a,b", in the set's enumeration
            // order, replacing the previous value.
            PlayerPrefs.SetString("LocalCommerce_PurchasedItems", json);
            PlayerPrefs.Save();
        }
    }
} 
