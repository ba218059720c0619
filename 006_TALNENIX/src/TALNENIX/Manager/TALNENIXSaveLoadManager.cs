/*
 * Runs the save-data lifecycle. Init picks a storage operator for the platform. MountAsync mounts
 * storage and waits for each configured DataLibrary to finish initializing. LoadData reads the
 * cached PlayerDTO and applies it to the TALNENIX library. SaveAsync builds a fresh DTO from that
 * library and writes it when something changed. Problems recorded through ReportIssue pause
 * loading and show a confirm popup offering a reset. The flags isInitialized, isMounted, isSaving
 * and _isLoadSucceeded enforce the order: Init, then LoadData, then saves; saves are refused until
 * a load has succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using Welnoria;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Localization;
using Dradaria;
using Dradaria.SteamWork;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Pairs a data type with its library; LoadAsync returns at once if the library is initialized,
    /// and otherwise awaits its OnDataInitialized event.
    /// </summary>
    [Serializable]
    public sealed class TALNENIXDataLibraryWrapper
    {
        public TALNENIXDataType Type;
        public DataLibrary DataLibrary;

        public async UniTask LoadAsync()
        {
            if (DataLibrary == null) return;

            if (!DataLibrary.IsInitialized)
            {
                var tcs = new UniTaskCompletionSource();
                DataLibrary.OnDataInitialized += () => tcs.TrySetResult();
                await tcs.Task;
            }
        }
    }
    
    public class TALNENIXSaveLoadManager : MMPersistentSingleton<TALNENIXSaveLoadManager>
    {
        /// <summary>
        /// Set through ReportIssue and read by LoadDataInternal, which turns any non-None value
        /// into a reset prompt.
        /// </summary>
        public enum SaveLoadIssue
        {
            None,
            Corrupted,
            DeserializeError,
            MountFailed,
            NoFreeSpace
        }

        [SerializeField] private LocalizedString saveErrorTitleString;
        [SerializeField] private LocalizedString saveErrorMountFailedDescString;
        [SerializeField] private LocalizedString saveErrorCorruptedDescString;
        [SerializeField] private LocalizedString saveErrorDeserializeDescSing;
        [SerializeField] private LocalizedString saveErrorNoFreeSpaceString;
        [SerializeField] private LocalizedString saveErrorResetString;
        [SerializeField] private LocalizedString saveErrorCancelString;
        
        /// <summary>
        /// Assigned in Init, so LocalStorage and every storage access require Init to have run
        /// first.
        /// </summary>
        private ISaveLoadOperator _saveLoadOperator;
        public ISaveLoadOperator SaveLoadOperator => _saveLoadOperator;
        
        /// <summary>
        /// The DTO last loaded or saved; SaveAsync checks its reference identity to detect a reload
        /// that happened during the save delay.
        /// </summary>
        private PlayerDTO _playerDTO;
        public PlayerDTO PlayerDTO => _playerDTO;
        
        private bool _isLoadSucceeded;
        public bool IsLoadSucceeded => _isLoadSucceeded;
        
        private SaveLoadIssue _lastIssue = SaveLoadIssue.None;
        public SaveLoadIssue LastIssue => _lastIssue;
        
        private string _lastIssueMessage = string.Empty;
        
        [SerializeField]
        private List<TALNENIXDataLibraryWrapper> dataLibraries = new List<TALNENIXDataLibraryWrapper>();
        
        private Dictionary<TALNENIXDataType, TALNENIXDataLibraryWrapper> dataLibraryWrapperDictionary = new Dictionary<TALNENIXDataType, TALNENIXDataLibraryWrapper>();

        public LocalStorage LocalStorage => SaveLoadOperator.Storage;

        private string _applicationVersion = "";
        private string _productName = "";

        public string ApplicationVersion => _applicationVersion;
        public string ProductName => _productName;

        /// <summary>
        /// Seeded from storage on mount and restamped with UTC now when a save starts; SaveAsync
        /// compares it with the storage's LastSetTime.
        /// </summary>
        DateTime lastSaveTime = DateTime.MinValue;
        
        private bool isInitialized;
        private bool isMounted;
        private bool isSaving;

        public void Init()
        {
            // Repeated calls return early, so the operator and the dictionary are built once.
            if (isInitialized) return;

            _applicationVersion = Application.version;
            _productName = Application.productName;

            dataLibraryWrapperDictionary.Clear();
            foreach (var dataLibrary in dataLibraries)
            {
                // Add throws on a duplicate Type, so each TALNENIXDataType may appear only once in
                // dataLibraries.
                dataLibraryWrapperDictionary.Add(dataLibrary.Type, dataLibrary);
            }

            _playerDTO = null;
            _isLoadSucceeded = false;
            ResetIssue();

            var platform = DevicePlatformTypeManager.Instance.DevicePlatformType;
            
            // Steam gets the Steam operator only when Steam is initialized; every other case,
            // including Steam without initialization, uses the local operator.
            switch (platform)
            {
                case DevicePlatformType.Steam:
                    if(SteamManager.Instance.IsSteamInitialized)
                        _saveLoadOperator = new SteamSaveLoadOperator();
                    else
                        _saveLoadOperator = new LocalSaveLoadOperator();
                    break;
                case DevicePlatformType.PlayStation:
                    _saveLoadOperator = new LocalSaveLoadOperator();
                    break;
                case DevicePlatformType.Nintendo:
                    _saveLoadOperator = new LocalSaveLoadOperator();
                    break;
                default:
                    _saveLoadOperator = new LocalSaveLoadOperator();
                    break;
            }
            
            // The operator receives this manager as a reference.
            _saveLoadOperator.Initialize(this);
            
            D.Log("TALNENIXSaveLoadManager Init Finished");

            isMounted = false;
            isInitialized = true;
        }

        /// <summary>
        /// Returns without effect before Init. The libraries are awaited one after another in
        /// dictionary order. isMounted is set even if the operator reported an issue, because
        /// LoadDataInternal checks _lastIssue afterwards.
        /// </summary>
        public async UniTask MountAsync(bool showDialog = false)
        {
            if (!isInitialized) return;

            D.Log("TALNENIXSaveLoadManager MountAsync Started");
            await _saveLoadOperator.MountAsync(showDialog);
            
            foreach (var dataLibraryWrapper in dataLibraryWrapperDictionary)
            {
                await dataLibraryWrapper.Value.LoadAsync();
            }
            
            isMounted = true;
            // Starting from the stored timestamp makes the first save's time comparison measure
            // from the last persisted write.
            lastSaveTime = LocalStorage.LastSetTime;
            D.Log("TALNENIXSaveLoadManager MountAsync Finished");
        }

        public async UniTask LoadData(bool isNewGame = false, Action onSuccess = null)
        {
            await LoadDataInternal(isNewGame, onSuccess);
        }

        public void ReportIssue(SaveLoadIssue issue, string message = null)
        {
            // Reporting None clears both the issue and its message; a null message is stored as
            // empty.
            if (issue == SaveLoadIssue.None)
            {
                ResetIssue();
                return;
            }

            _lastIssue = issue;
            _lastIssueMessage = message ?? string.Empty;
            D.Warn($"{nameof(TALNENIXSaveLoadManager)}: 저장/로드 이슈 보고 - {issue}: {_lastIssueMessage}");
        }

        public void Save(bool isForce = false)
        {
            // Fire-and-forget, so this returns before the write finishes; callers that need
            // completion must await SaveAsync.
            SaveAsync(isForce).Forget();
        }
        
        public async UniTask SaveAsync(bool isForce = false)
        {
            // A call made while another save is in progress is dropped, not deferred.
            if (isSaving)
            {
                D.Warn("Save skipped: Already saving");
                return;
            }

            isSaving = true;

            try
            {

            // These early returns sit inside the try, so the finally block still clears isSaving.
            if (!isInitialized) return;

            if (!_isLoadSucceeded)
            {
                D.Warn("Save skipped: Load not completed");
                return;
            }

            // Nothing is written until LoadDataInternal has assigned _playerDTO.
            if (_playerDTO != null)
            {
                var dataLibrary = GetDataLibrary(TALNENIXDataType.TALNENIX);
                var newPlayerDTO = PlayerDTOManager.Instance.LoadDataLibrary(dataLibrary);

                var oldPlayerDTO = LocalStorage.Get<PlayerDTO>(LocalSaveKey.PLAYER_CACHE, null);
                
                // Change detection compares serialized JSON, so two DTOs with equal content count
                // as unchanged.
                var oldDtoJson = oldPlayerDTO != null ? JsonConvert.SerializeObject(oldPlayerDTO) : null;
                var newDtoJson = newPlayerDTO != null ? JsonConvert.SerializeObject(newPlayerDTO) : null;

                if (oldDtoJson == null && newDtoJson == null) return;

                // Writes when forced, when either DTO is missing, when the JSON differs, or when
                // the storage's LastSetTime is more than 1000 ms after lastSaveTime. Example: with
                // lastSaveTime at t and LastSetTime at t + 1.5 s, the save runs even with
                // identical JSON.
                if (isForce || oldPlayerDTO == null ||
                    newPlayerDTO == null || oldDtoJson != newDtoJson ||
                    TimeSpan.FromMilliseconds(1000) < (LocalStorage.LastSetTime - lastSaveTime))
                {
                    D.Log($"Save Started: {LocalStorage.LastSetTime} > {lastSaveTime} || {isForce} || oldJson != newJson");
                    // Stamped before the delay, so the stored LastSetTime records when the save
                    // started.
                    lastSaveTime = DateTime.UtcNow;
                        
                    var loadedPlayerDTO = _playerDTO;
                    // The second argument makes the one-second delay ignore time scale, so it
                    // still elapses while the game is paused by timeScale.
                    await UniTask.Delay(TimeSpan.FromSeconds(1), true); //강제 딜레이

                    // newPlayerDTO was built before the delay. If Clear or LoadData reset the load
                    // flag or replaced _playerDTO in the meantime, writing it would overwrite the
                    // newer state, so the save aborts.
                    if (!_isLoadSucceeded || !ReferenceEquals(_playerDTO, loadedPlayerDTO))
                    {
                        D.Warn("Save skipped: Data reloaded or cleared during save");
                        return;
                    }
                    
                    // The DTO, version and timestamp are set in storage first; the operator's
                    // SaveAsync then persists them.
                    _playerDTO = newPlayerDTO;
                    LocalStorage.Set(LocalSaveKey.PLAYER_CACHE, _playerDTO);
                    LocalStorage.Version = this.ApplicationVersion;
                    LocalStorage.LastSetTime = lastSaveTime;
                    
                    await _saveLoadOperator.SaveAsync();
                }
                else
                {
                    D.Log("Save skipped: No changes in storage");
                }
            }
            
            }
            finally
            {
                isSaving = false;
            }
        }

        /// <summary>
        /// After clearing, saves are refused until LoadData succeeds again. The storage clear runs
        /// without being awaited.
        /// </summary>
        public void Clear()
        {
            if(!isInitialized) return;
            MMSoundManager.Instance.ResetSettings();
            
            _isLoadSucceeded = false;
            ResetIssue();
            
            _saveLoadOperator.ClearAsync().Forget();
        }

        public DataLibrary GetDataLibrary(TALNENIXDataType type)
        {
            if (dataLibraryWrapperDictionary.TryGetValue(type, out var wrapper))
            {
                return wrapper.DataLibrary;
            }
            return null;
        }

        public List<DataLibrary> GetAllDataLibrary()
        {
            // Keeps the serialized order and includes entries whose DataLibrary is unset.
            return dataLibraries.Select(x => x.DataLibrary).ToList();
        }

        /// <summary>
        /// _isLoadSucceeded is reset first, so saves stay blocked during the load and after any
        /// early return. A new game clears storage and forces a remount before reading.
        /// </summary>
        private async UniTask LoadDataInternal(bool isNewGame, Action onLoadFinished)
        {
            bool showDialog = false;
            _isLoadSucceeded = false;

            if(!isInitialized) return;

            var talnenixDataLibrary = GetDataLibrary(TALNENIXDataType.TALNENIX);
            
            if (talnenixDataLibrary == null)
            {
                D.Warn($"{nameof(TALNENIXSaveLoadManager)}: TALNENIX 데이터 라이브러리를 찾을 수 없습니다.");
                return;
            }

            if (isNewGame)
            {
                isMounted = false;
                showDialog = false;
                ResetIssue();
                await _saveLoadOperator.ClearAsync();
            }

            // Each pass mounts if needed and then checks for a reported issue. If the user
            // confirms, storage has already been cleared, so the loop remounts. If the user
            // cancels, the method returns with the load marked failed. Otherwise it waits frame by
            // frame for the library, and an issue raised during that wait restarts the loop.
            while (true)
            {
                if (!isMounted) 
                    await MountAsync(showDialog);

                if (_lastIssue != SaveLoadIssue.None)
                {
                    var handled = await HandleLoadIssueAsync();
                    if (!handled)
                        return;

                    ResetIssue();
                    isMounted = false;
                    continue;
                }

                if (!talnenixDataLibrary.IsInitialized)
                {
                    while (!talnenixDataLibrary.IsInitialized)
                    {
                        await UniTask.Yield();
                    }

                    if (_lastIssue != SaveLoadIssue.None)
                        continue;
                }

                break;
            }

            var storage = _saveLoadOperator.Storage;
            
            if (storage == null)
            {
                D.Warn($"{nameof(TALNENIXSaveLoadManager)}: Storage가 null입니다.");
                return;
            }

            // Without a cached entry, the supplied new PlayerDTO is used, so a first run loads an
            // empty player.
            _playerDTO = storage.Get(LocalSaveKey.PLAYER_CACHE, new PlayerDTO());
    
            // Loads the DTO into the TALNENIX library that SaveAsync later reads back.
            PlayerDTOManager.Instance.CleanUpdateDataLibraryWithPlayerDTO(talnenixDataLibrary, _playerDTO);

            _isLoadSucceeded = true;
            onLoadFinished?.Invoke();
        }

        /// <summary>
        /// Returns true only after the user confirms and the storage clear completes. It returns
        /// false on cancel, when no PopupManager exists, or when the popup is null. Issue types not
        /// handled in the switch get an empty description.
        /// </summary>
        private async UniTask<bool> HandleLoadIssueAsync()
        {
            if (_lastIssue == SaveLoadIssue.None)
                return true;

            var issue = _lastIssue;
            var message = string.IsNullOrEmpty(_lastIssueMessage) ? string.Empty : _lastIssueMessage;
            D.Warn($"{nameof(TALNENIXSaveLoadManager)}: 저장 데이터 이슈 감지 - {issue}: {message}");

            if (PopupManager.Instance == null)
            {
                D.Warn($"{nameof(TALNENIXSaveLoadManager)}: PopupManager가 초기화되지 않아 저장 데이터 이슈를 처리할 수 없습니다.");
                return false;
            }

            var tcs = new UniTaskCompletionSource<bool>();
            string description = string.Empty;

            switch (issue)
            {
                case SaveLoadIssue.Corrupted:
                    description = saveErrorCorruptedDescString.GetLocalizedString();
                    break;
                case SaveLoadIssue.DeserializeError:
                    description = saveErrorDeserializeDescSing.GetLocalizedString();
                    break;
                case SaveLoadIssue.MountFailed:
                    description = saveErrorMountFailedDescString.GetLocalizedString();
                    break;
                case SaveLoadIssue.NoFreeSpace:
                    description = saveErrorNoFreeSpaceString.GetLocalizedString();
                    break;
            }

            var popup = PopupManager.OpenCommonConfirmPopup(
                saveErrorTitleString.GetLocalizedString(),
                description,
                saveErrorResetString.GetLocalizedString(),
                saveErrorCancelString.GetLocalizedString(),
                onConfirm: () =>
                {
                    // tcs completes only after ClearAsync finishes, so the load loop remounts
                    // storage that is already cleared.
                    UniTask.Void(async () =>
                    {
                        D.Log("TALNENIXSaveLoadManager: 사용자 확인으로 저장 데이터 초기화를 진행합니다.");
                        await _saveLoadOperator.ClearAsync();
                        tcs.TrySetResult(true);
                    });
                },
                onCancel: () =>
                { 
                    D.Warn("TALNENIXSaveLoadManager: 사용자 거부로 초기화 미진행");
                    tcs.TrySetResult(false);
                },
                isSelectConfirm: true);

            if (popup == null)
            {
                D.Warn($"{nameof(TALNENIXSaveLoadManager)}: 공통 확인 팝업 생성에 실패했습니다.");
                return false;
            }

            // Suspends loading until one of the popup's buttons completes tcs.
            return await tcs.Task;
        }

        private void ResetIssue()
        {
            _lastIssue = SaveLoadIssue.None;
            _lastIssueMessage = string.Empty;
        }
    }
}
