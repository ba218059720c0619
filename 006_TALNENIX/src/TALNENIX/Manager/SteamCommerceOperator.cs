/*
 * Backs the commerce operations with Steamworks. Each product ID is parsed as an unsigned Steam
 * app ID, ownership is read from SteamApps.BIsDlcInstalled, and redirects open the store page in
 * the Steam overlay. InitializeAsync checks SteamManager's IsSteamInitialized once, and purchase,
 * ownership and redirect calls return false until that check has passed. Each layer catches
 * exceptions and turns them into false, so callers see false both for an unowned item and for a
 * failed call.
 */
#nullable enable
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TALNENIX.Common;
using Dradaria;
using Dradaria.SteamWork;
using Steamworks;

namespace TALNENIX.Manager
{
    public class SteamCommerceOperator : ICommerceOperator
    {
        /// <summary>
        /// Set by InitializeAsync; read only by RedirectToProductAsync, to log the product type.
        /// </summary>
        private CommerceManager? _container;
        private bool _isInitialized;

        public async UniTask InitializeAsync(CommerceManager container)
        {
            _container = container;
            
            try
            {
                // SteamManager가 초기화되어 있는지 확인
                if (SteamManager.Instance.IsSteamInitialized)
                {
                    _isInitialized = true;
                    D.Log($"SteamCommerceOperator 초기화 완료");
                    return;
                }

                // Leaves the flag false so every later call returns early with a warning.
                _isInitialized = false;
                D.Warn($"Steam이 초기화되지 않아 SteamCommerceOperator를 사용할 수 없습니다.");
            }
            catch (System.Exception ex)
            {
                _isInitialized = false;
                D.Warn($"SteamCommerceOperator 초기화 중 오류 발생: {ex.Message}");
            }
        }

        public async UniTask<bool> PurchaseItemAsync(string productId)
        {
            if (!_isInitialized)
            {
                D.Warn("SteamCommerceOperator가 초기화되지 않았습니다.");
                return false;
            }

            // No purchase is started here; after parsing, the result is whether the DLC is
            // installed, the same check IsItemOwnedAsync makes.
            try
            {
                // Steam DLC 구매는 Steam 클라이언트에서 처리됨
                // 여기서는 구매 성공/실패만 확인
                if (!uint.TryParse(productId, out uint appId))
                {
                    D.Warn($"잘못된 Steam App ID 형식: {productId}");
                    return false;
                }

                // DLC 소유 여부 확인 (구매 후)
                var success = await PurchaseSteamItemAsync(appId);
                D.Log($"Steam 아이템 구매 - App ID: {appId}, Success: {success}");
                return success;
            }
            catch (System.Exception ex)
            {
                D.Warn($"Steam 아이템 구매 중 오류 발생: {ex.Message}");
                return false;
            }
        }

        public async UniTask<bool> IsItemOwnedAsync(string productId)
        {
            if (!_isInitialized)
            {
                D.Warn("SteamCommerceOperator가 초기화되지 않았습니다.");
                return false;
            }

            try
            {
                // Example: "12345" parses to 12345, while "abc", "-1" and "4294967296" (beyond the
                // uint range) fail and return false.
                if (!uint.TryParse(productId, out uint appId))
                {
                    D.Warn($"잘못된 Steam App ID 형식: {productId}");
                    return false;
                }

                // Completes without waiting, since the helper only awaits an already finished
                // task.
                var isOwned = await CheckSteamItemOwnershipAsync(appId);
                D.Log($"Steam 아이템 체크 - App ID: {appId}, Owned: {isOwned}");
                return isOwned;
            }
            catch (System.Exception ex)
            {
                D.Warn($"Steam 아이템 체크 중 오류 발생: {ex.Message}");
                return false;
            }
        }

        public async UniTask<Dictionary<string, bool>> CheckMultipleItemsAsync(List<string> productIds)
        {
            var results = new Dictionary<string, bool>();

            foreach (var productId in productIds)
            {
                // Runs each ID in turn through IsItemOwnedAsync, so an unparsable ID maps to false
                // and a repeated ID keeps one entry.
                var isOwned = await IsItemOwnedAsync(productId);
                results[productId] = isOwned;
            }

            return results;
        }

        public async UniTask<bool> RedirectToProductAsync(string productId)
        {
            if (!_isInitialized)
            {
                D.Warn("SteamCommerceOperator가 초기화되지 않았습니다.");
                return false;
            }

            try
            {
                // productId를 Steam App ID로 변환
                if (!uint.TryParse(productId, out uint appId))
                {
                    D.Warn($"잘못된 Steam App ID 형식: {productId}");
                    return false;
                }

                // CommerceData에서 productType을 가져와서 로깅용으로 사용
                var productData = _container!.CurrentCollection.GetCommerceData(productId);
                // A missing product logs the cast of 0; the type does not affect the redirect.
                var productType = (CommerceProductType)(productData?.productType ?? 0);

                // Steam 상점 페이지로 리다이렉트
                var success = await RedirectToSteamProductAsync(appId);
                D.Log($"Steam 상품 리다이렉트 - App ID: {appId}, Type: {productType}, Success: {success}");
                return success;
            }
            catch (System.Exception ex)
            {
                D.Warn($"Steam 상품 리다이렉트 중 오류 발생: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Steam DLC 구매 결과 확인 (DLC 설치 여부)
        /// </summary>
        private async UniTask<bool> PurchaseSteamItemAsync(uint appId)
        {
            try
            {
                await UniTask.CompletedTask;
                // The ID is cast to Steam's app ID type; true means the DLC is installed.
                return SteamApps.BIsDlcInstalled((AppId_t)appId);
            }
            catch (System.Exception ex)
            {
                D.Warn($"Steam 아이템 구매 중 오류 발생: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Steam DLC 소유 여부 확인
        /// </summary>
        private async UniTask<bool> CheckSteamItemOwnershipAsync(uint appId)
        {
            try
            {
                await UniTask.CompletedTask;
                return SteamApps.BIsDlcInstalled((AppId_t)appId);
            }
            catch (System.Exception ex)
            {
                D.Warn($"Steam 아이템 소유 확인 중 오류 발생: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Steam 상점 페이지로 리다이렉트
        /// </summary>
        private async UniTask<bool> RedirectToSteamProductAsync(uint appId)
        {
            try
            {
                var steamStoreUrl = $"steam://store/{appId}";
                // The store address is built from the app ID and opened in the Steam overlay's web
                // page view.
                SteamFriends.ActivateGameOverlayToWebPage(steamStoreUrl);
                D.Log($"Steam 상품 페이지로 리다이렉트: {steamStoreUrl}");
                await UniTask.CompletedTask;
                // Returns true whenever the overlay call does not throw; whether the page opened
                // is not checked.
                return true;
            }
            catch (System.Exception ex)
            {
                D.Warn($"Steam 상품 리다이렉트 중 오류 발생: {ex.Message}");
                return false;
            }
        }
    }
} 
