/*
 * Checks DLC through Steamworks: each SKU is parsed as a numeric Steam App ID and passed to
 * SteamApps.BIsDlcInstalled. Initialize makes the operator usable only if SteamManager reports
 * Steam as initialized at that moment; otherwise every query answers false. CheckMultipleDLCsAsync
 * queries each distinct SKU in order and gathers the answers into a dictionary. Parse failures and
 * exceptions become false rather than propagating.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Dradaria;
using Dradaria.SteamWork;
using Steamworks;

namespace TALNENIX.Manager
{
    public class SteamDLCCheckOperator : IDLCCheckOperator
    {
        private DLCCheckManager _container;
        /// <summary>
        /// Checked only once, in Initialize, so if Steam comes up later this operator stays
        /// unusable.
        /// </summary>
        private bool _isInitialized = false;

        public void Initialize(DLCCheckManager container)
        {
            _container = container;

            try
            {
                // An exception while reading SteamManager is caught below and leaves the operator
                // unusable.
                if (Singleton<SteamManager>.Instance.IsSteamInitialized)
                {
                    _isInitialized = true;
                    D.Log("SteamDLCCheckOperator 초기화 완료");
                }
                else
                {
                    _isInitialized = false;
                    D.Warn("Steam이 초기화되지 않아 SteamDLCCheckOperator를 사용할 수 없습니다.");
                }
            }
            catch (Exception ex)
            {
                _isInitialized = false;
                D.Warn($"SteamDLCCheckOperator 초기화 중 오류 발생: {ex.Message}");
            }
        }

        public async UniTask<bool> IsDLCOwnedAsync(string skuId)
        {
            if (!_isInitialized)
            {
                D.Warn("SteamDLCCheckOperator가 초기화되지 않았습니다.");
                return false;
            }

            try
            {
                // The SKU must be decimal digits that fit in a uint; "1234567" parses, while "abc"
                // or "-5" logs a warning and returns false.
                if (!uint.TryParse(skuId, out var appId))
                {
                    D.Warn($"잘못된 Steam App ID 형식: {skuId}");
                    return false;
                }

                var isOwned = await CheckSteamDLCOwnershipAsync(appId);
                D.Log($"Steam DLC 체크 - App ID: {appId}, Owned: {isOwned}");
                return isOwned;
            }
            catch (Exception ex)
            {
                D.Warn($"Steam DLC 체크 중 오류 발생: {ex.Message}");
                return false;
            }
        }

        public async UniTask<Dictionary<string, bool>> CheckMultipleDLCsAsync(List<string> skuIds)
        {
            // Has no initialization check of its own; when the operator is uninitialized,
            // IsDLCOwnedAsync returns false for each SKU, so the map is filled with false rather
            // than left empty.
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

        private async UniTask<bool> CheckSteamDLCOwnershipAsync(uint appId)
        {
            try
            {
                // Reports whether Steam says the DLC with this App ID is installed; the call is
                // synchronous, so this method finishes without yielding.
                var isInstalled = SteamApps.BIsDlcInstalled((AppId_t)appId);
                return isInstalled;
            }
            catch (Exception ex)
            {
                D.Warn($"Steam DLC 소유 확인 중 오류 발생: {ex.Message}");
                return false;
            }
        }
    }
}
