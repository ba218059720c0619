#nullable enable
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TALNENIX.Common;
using TALNENIX.UI;
using Dradaria;
using Dradaria.SteamWork;
using MoreMountains.Tools;
using R3;
using R3.Triggers;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class DevicePlatformTypeManager : MMPersistentSingleton<DevicePlatformTypeManager>
    {
        [SerializeField] private List<DevicePlatformTypeEnabler> _enablers = new();
        [SerializeField] private GameObject? _ps4Prefab;
        [SerializeField] private GameObject? _ps5Prefab;
        [SerializeField] private GameObject? _nintendoPrefab;
        [SerializeField] private GameObject? _steamPrefab;
        [SerializeField] private GameObject? _localPrefab;
        [SerializeField] private GameObject? _iosPrefab;
        [SerializeField] private GameObject? _androidPrefab;

        private DevicePlatformType _deviceType;

        public static Action<DevicePlatformTypeEnabler>? OnAdd;
        public static Action<DevicePlatformTypeEnabler>? OnRemove;

        private static readonly Subject<Unit> _onAddSubject = new();
        private static readonly Subject<Unit> _onRemoveSubject = new();
        private static readonly Subject<DevicePlatformTypeEnabler> _addSubject = new();
        private static readonly Subject<DevicePlatformTypeEnabler> _removeSubject = new();

        /// <summary>
        /// 디바이스 플랫폼 타입 (읽기 전용)
        /// </summary>
        public DevicePlatformType DevicePlatformType => _deviceType;

        public Subject<DevicePlatformTypeEnabler> Add => _addSubject;
        public Subject<DevicePlatformTypeEnabler> Remove => _removeSubject;

        public int Count => _enablers.Count;

        // 플랫폼 초기화 상태 추적
        private bool _isPlatformInitialized = false;

        /// <summary>
        /// 플랫폼 초기화 완료 여부
        /// </summary>
        public bool IsPlatformInitialized => _isPlatformInitialized;

        protected override void Awake()
        {
            base.Awake();
            
            _addSubject
                .Subscribe(enabler =>
                {
                    if (!_enablers.Contains(enabler))
                    {
                        _enablers.Add(enabler);
                        OnAdd?.Invoke(enabler);
                    }
                })
                .AddTo(this);

            _removeSubject
                .Subscribe(enabler =>
                {
                    if (_enablers.Contains(enabler))
                    {
                        _enablers.Remove(enabler);
                        OnRemove?.Invoke(enabler);
                    }
                })
                .AddTo(this);
            
            // 비동기 초기화 시작
            InitializePlatformAsync(this.GetCancellationTokenOnDestroy()).Forget();
        }

        private void LoadPlatformPrefab()
        {
            // Only the prefab of the platform the game runs on is loaded.
            List<GameObject?> _prefabs = new()
            {
            #if UNITY_PS4
                _ps4Prefab,
            #elif UNITY_PS5
                _ps5Prefab,
            #elif UNITY_SWITCH
                _nintendoPrefab,
            #elif UNITY_IOS
                _iosPrefab,
            #elif UNITY_ANDROID
                _androidPrefab,
            #else
                _deviceType == DevicePlatformType.Steam ? _steamPrefab : _localPrefab,
            #endif
            };

            foreach (var prefab in _prefabs)
            {
                if (prefab != null)
                {
                    var parentObject = GameObject.Instantiate(prefab);
                    parentObject.transform.SetParent(transform);
                }
            }
        }

        private DevicePlatformType GetDevicePlatformType()
        {
            #if TALNENIX_STEAM_WORK
            // Steam 환경 체크
            if (SteamManager.HasInstance && SteamManager.Instance.IsSteamInitialized)
            {
                return DevicePlatformType.Steam;
            }
            #endif
            return DevicePlatformType.Standalone;
        }

        /// <summary>
        /// 비동기 플랫폼 초기화 - 플랫폼별 매니저들의 초기화 완료를 확인
        /// </summary>
        private async UniTask InitializePlatformAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            D.Log("DevicePlatformTypeManager: 플랫폼 초기화 시작");
            
            try
            {
                // 1. 플랫폼별 매니저들 초기화 대기
                await InitializePlatformManagers(cancellationToken);
                
                // 2. 플랫폼 타입 설정
                _deviceType = GetDevicePlatformType();
                
                // 3. 플랫폼별 에셋 로드
                LoadPlatformPrefab();
                
                _isPlatformInitialized = true;
                D.Log("DevicePlatformTypeManager: 플랫폼 초기화 완료");
            }
            catch (System.Exception ex)
            {
                D.LogError($"DevicePlatformTypeManager: 플랫폼 초기화 중 오류 발생 - {ex.Message}");
                _isPlatformInitialized = false;
            }
        }

        /// <summary>
        /// 플랫폼별 매니저들의 초기화 완료를 대기
        /// </summary>
        private async UniTask InitializePlatformManagers(System.Threading.CancellationToken cancellationToken = default)
        {
            #if TALNENIX_STEAM_WORK
            // SteamManager 초기화 대기
            if (SteamManager.Instance != null)
            {
                await WaitForSteamInitialization(cancellationToken);
            }
            #endif
            
            // 다른 플랫폼별 매니저들도 여기에 추가 가능
            
            await UniTask.CompletedTask;
        }

        #if TALNENIX_STEAM_WORK
        /// <summary>
        /// Steam 초기화 완료 대기
        /// </summary>
        private async UniTask WaitForSteamInitialization(System.Threading.CancellationToken cancellationToken)
        {
            float timeout = 10f; // 10초 타임아웃
            float elapsed = 0f;
            
            while (elapsed < timeout)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                
                if (SteamManager.Instance.IsSteamInitialized)
                {
                    D.Log("DevicePlatformTypeManager: SteamManager 초기화 완료");
                    return;
                }
                
                await UniTask.Delay(System.TimeSpan.FromSeconds(0.1f), cancellationToken: cancellationToken);
                elapsed += 0.1f;
            }
            
            D.LogWarning("DevicePlatformTypeManager: SteamManager 초기화 타임아웃");
        }
        #endif

        public bool HasHigherPriorityEnabler(DevicePlatformTypeEnabler currentEnabler)
        {
            if (currentEnabler == null || !currentEnabler.gameObject.activeInHierarchy)
                return false;

            var currentIndex = _enablers.IndexOf(currentEnabler);
            if (currentIndex == -1)
                return false;

            // 리스트에서 현재 인덱스보다 뒤에(더 높은 우선순위) 있고 활성화된 enabler가 있는지 확인
            for (var i = currentIndex + 1; i < _enablers.Count; i++)
            {
                var enabler = _enablers[i];
                if (enabler != null && 
                    enabler.gameObject.activeInHierarchy &&
                    enabler.gameObject != currentEnabler.gameObject)
                {
                    return true;
                }
            }

            return false;
        }
    }
} 
