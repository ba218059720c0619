/*
 * Chooses a DLC platform from the device platform that DevicePlatformTypeManager reports, finds
 * the serialized DLC collection for that platform, and creates a check operator for it. Initialize
 * runs from Start and needs DevicePlatformTypeManager to be ready first; if it is not, Initialize
 * returns without setting _isInitialized, so it can be called again later. CheckAllDLCsAsync then
 * asks the operator about ownership of every SKU in the collection. It switches each entry's
 * uiOnOffVariable on or off to match the answer, and _isCheckingDLCs stops a second check from
 * starting while one is awaited.
 */
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class DLCCheckManager : MMPersistentSingleton<DLCCheckManager>
    {
        /// <summary>
        /// Serialized, so it shows in the inspector, but Initialize overwrites it with the value
        /// mapped from the device platform.
        /// </summary>
        [SerializeField] private DLCPlatformType _currentPlatformType;
        /// <summary>
        /// Searched by PlatformType, and the first matching entry wins, so any later entry with the
        /// same platform is never used.
        /// </summary>
        [SerializeField] private List<DLCCheckCollection> dlcCheckCollections;

        private IDLCCheckOperator _dlcCheckOperator;
        /// <summary>
        /// Set by Initialize, and stays null when no collection matches the platform, which makes
        /// CheckAllDLCsAsync return at once.
        /// </summary>
        [SerializeField] private DLCCheckCollection _currentCollection;

        /// <summary>
        /// Becomes true only after an operator has been created and initialized, so a failed
        /// Initialize can be retried.
        /// </summary>
        private bool _isInitialized = false;
        private bool _isCheckingDLCs = false;

        public DLCPlatformType CurrentPlatformType => _currentPlatformType;
        public DLCCheckCollection CurrentCollection => _currentCollection;
        public IDLCCheckOperator DLCCheckOperator => _dlcCheckOperator;
        public bool IsInitialized => _isInitialized;
        public bool IsCheckingDLCs => _isCheckingDLCs;

        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            if (_isInitialized)
            {
                Dradaria.D.Log("DLCCheckManager는 이미 초기화되었습니다.");
                return;
            }

            // Returns without changing any state, so a later call can still finish once the
            // platform manager is ready.
            if (!DevicePlatformTypeManager.HasInstance || !DevicePlatformTypeManager.Instance.IsPlatformInitialized)
            {
                Dradaria.D.Log("DevicePlatformTypeManager 초기화 되지 않음");
                return;
            }

            DevicePlatformType devicePlatform = DevicePlatformTypeManager.Instance.DevicePlatformType;
            // Steam, Xbox and Nintendo map directly, PlayStation and Mobile go through helpers
            // that return Local, and any other value falls back to Local.
            _currentPlatformType = devicePlatform switch
            {
                DevicePlatformType.Steam => DLCPlatformType.Steam,
                DevicePlatformType.PlayStation => GetPlayStationPlatformType(),
                DevicePlatformType.Xbox => DLCPlatformType.Xbox,
                DevicePlatformType.Nintendo => DLCPlatformType.Nintendo,
                DevicePlatformType.Mobile => GetMobilePlatformType(),
                _ => DLCPlatformType.Local
            };

            _currentCollection = GetPlatformCollection();

            // A missing collection leaves the manager uninitialized, with no operator created.
            if (_currentCollection == null)
            {
                Dradaria.D.Warn($"현재 플랫폼({_currentPlatformType})에 맞는 DLC 컬렉션이 설정되지 않았습니다.");
                return;
            }

            InitializeOperator();

            if (_dlcCheckOperator != null)
            {
                // Passes the manager in so the operator can read CurrentCollection; the manager
                // counts as initialized even when the operator's own setup fails, and that
                // operator then answers false.
                _dlcCheckOperator.Initialize(this);
                _isInitialized = true;
                Dradaria.D.Log("DLCCheckManager 초기화 완료");
            }
            else
            {
                Dradaria.D.Warn("DLC Check Operator를 초기화할 수 없습니다.");
            }
        }

        private void InitializeOperator()
        {
            // Only Steam gets a dedicated operator; every other platform, including unlisted
            // values, uses LocalDLCCheckOperator.
            switch (_currentPlatformType)
            {
                case DLCPlatformType.Steam:
                    _dlcCheckOperator = new SteamDLCCheckOperator();
                    break;
                case DLCPlatformType.PS5:
                case DLCPlatformType.PS4:
                case DLCPlatformType.Xbox:
                case DLCPlatformType.Nintendo:
                case DLCPlatformType.iOS:
                case DLCPlatformType.Android:
                case DLCPlatformType.Local:
                default:
                    _dlcCheckOperator = new LocalDLCCheckOperator();
                    break;
            }
        }

        private DLCCheckCollection GetPlatformCollection(DLCPlatformType platformType)
        {
            // Returns null when no collection has the requested PlatformType.
            return dlcCheckCollections.FirstOrDefault(collection => collection.PlatformType == platformType);
        }

        private DLCCheckCollection GetPlatformCollection()
        {
            DLCPlatformType platformType = _currentPlatformType;
            return GetPlatformCollection(platformType);
        }

        private DLCPlatformType GetPlayStationPlatformType()
        {
            return DLCPlatformType.Local;
        }

        private DLCPlatformType GetMobilePlatformType()
        {
            return DLCPlatformType.Local;
        }

        public async UniTask CheckAllDLCsAsync()
        {
            // Not initialized, already checking, or no collection: the call returns silently
            // without touching any entry.
            if (!_isInitialized || _isCheckingDLCs || _currentCollection == null)
                return;

            // Set before the first await, so a call that arrives during the await stops at the
            // guard above.
            _isCheckingDLCs = true;

            try
            {
                var skuIds = _currentCollection.GetAllSkuIds();
                // An empty SKU list returns early, and the finally block still clears the flag.
                if (skuIds.Count == 0)
                {
                    Dradaria.D.Log("체크할 DLC가 없습니다.");
                    return;
                }

                Dradaria.D.Log($"DLC 체크 시작: {string.Join(", ", skuIds)}");

                var results = await _dlcCheckOperator.CheckMultipleDLCsAsync(skuIds);

                // Walks DLCList rather than the results, so an entry whose productId is missing
                // from the results keeps its state; owned with IsEnable false turns it on, owned
                // and already on changes nothing and logs nothing.
                foreach (var dlcData in _currentCollection.DLCList)
                {
                    var skuId = dlcData.productId;
                    if (results.TryGetValue(skuId, out var isOwned))
                    {
                        if (isOwned && !dlcData.uiOnOffVariable.IsEnable)
                        {
                            dlcData.uiOnOffVariable.IsEnable = true;
                            Dradaria.D.Log($"DLC 활성화: {skuId}");
                        }
                        else if (!isOwned && dlcData.uiOnOffVariable.IsEnable)
                        {
                            dlcData.uiOnOffVariable.IsEnable = false;
                            Dradaria.D.Log($"DLC 비활성화: {skuId}");
                        }
                    }
                }

                Dradaria.D.Log("DLC 체크 완료");
            }
            catch (System.Exception ex)
            {
                // An exception from the operator is logged rather than rethrown; entries already
                // updated keep their new state.
                Dradaria.D.Warn($"DLC 체크 중 오류 발생: {ex.Message}");
            }
            finally
            {
                // Runs on every exit, including the early return and exceptions, so checking can
                // start again.
                _isCheckingDLCs = false;
            }
        }
    }
}
