/*
 * Keeps the save in Steam Cloud as Base64 text of the MemoryPack bytes, and also keeps a binary
 * copy under persistentDataPath/TALNENIXDatabase. Two fields are shared by every method: storage,
 * the in-memory save, and isSteamInitialized, which Initialize sets or a wait inside MountAsync
 * can change. MountAsync tries sources in order: the cloud file first, then the local copy, and
 * otherwise a fresh storage; a successful cloud load is written back to the local copy. SaveAsync
 * writes the local copy first and then tries the cloud only when the flag is set. ClearAsync
 * deletes both copies and replaces storage.
 */
using System;
using System.IO;
using Cysharp.Threading.Tasks;
using TALNENIX.Model;
using Dradaria;
using Dradaria.SteamWork;
using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Steam 저장/로드 오퍼레이터
    /// </summary>
    public sealed class SteamSaveLoadOperator : ISaveLoadOperator
    {
        private readonly string filename = "localstorage.bin";
        /// <summary>
        /// Both names hold the same string and DataPath matches LocalSaveLoadOperator, so the
        /// backup sits at the same path that operator reads and writes.
        /// </summary>
        private readonly string localBackupFilename = "localstorage.bin"; // 백업된 로컬 파일명

        private LocalStorage storage;
        /// <summary>
        /// Controls whether SaveAsync writes to the cloud and whether ClearAsync deletes the cloud
        /// file.
        /// </summary>
        private bool isSteamInitialized = false; // Steam 초기화 상태 캐시

        public string DataPath => Path.Combine(
            UnityEngine.Application.persistentDataPath,
            "TALNENIXDatabase");

        public LocalStorage Storage => storage;

        public bool IsInitialized { get; set; }

        public TALNENIXSaveLoadManager Container { get; set; }

        public void Initialize(TALNENIXSaveLoadManager container)
        {
            if (IsInitialized)
                return;

            Container = container;
            
            // Steam 초기화 상태 확인
            var steamManager = Singleton<SteamManager>.Instance;
            // Both branches create a fresh storage and set IsInitialized. The only difference is
            // whether isSteamInitialized becomes true.
            if (steamManager == null || !steamManager.IsSteamInitialized)
            {
                D.Log("SteamSaveLoadOperator: Steam 초기화 실패. 로컬 모드로 전환합니다.");
                storage = new LocalStorage(container.ApplicationVersion);
                IsInitialized = true;
                return;
            }
            
            isSteamInitialized = true;
            D.Log($"SteamSaveLoadOperator: Steam 초기화 성공. UserID: {steamManager.UserSteamId}");
            
            storage = new LocalStorage(container.ApplicationVersion);
            IsInitialized = true;
            D.Log("SteamSaveLoadOperator InitializeSaveData");
        }

        /// <summary>
        /// 저장 데이터를 마운트합니다.
        /// </summary>
        /// <param name="showDialog">UI 다이얼로그 표시 여부</param>
        /// <param name="isNewGame">새 게임 시작 여부</param>
        public async UniTask MountAsync(bool showDialog = false, bool isNewGame = false)
        {
            // isNewGame이 true이면 Steam과 로컬 백업을 모두 삭제
            if (isNewGame)
            {
                await ClearAsync();
                // Returning here skips every load, so storage is the fresh object that ClearAsync
                // made. Nothing is written to disk or cloud until SaveAsync runs.
                return;
            }

            // Steam 초기화 체크
            if (!isSteamInitialized)
            {
                D.Log("SteamSaveLoadOperator: Steam이 초기화되지 않았습니다. 초기화 완료를 기다립니다.");
                // After the 30-second timeout this returns with the flag still false. The cloud
                // attempt below runs anyway, and any exception it throws is caught and falls
                // through to the local backup.
                await WaitForSteamInitializationAsync();
                D.Log("SteamSaveLoadOperator: Steam 초기화가 완료되었습니다.");
            }


            // 1단계: Steam Cloud 로드 시도
            try
            {
                if (SteamCloudSave.FileExists(filename))
                {
                    var dataBase64 = SteamCloudSave.LoadFile(filename);
                    if (!string.IsNullOrEmpty(dataBase64))
                    {
                        // Malformed Base64 throws a FormatException here. The catch below logs it,
                        // and the backup is tried next.
                        var dataBytes = Convert.FromBase64String(dataBase64);
                        var result = MemoryPack.MemoryPackSerializer.Deserialize<LocalStorage>(dataBytes);
                        if (result != null)
                        {
                            storage = result;
                            D.Log("SteamSaveLoadOperator: Steam Cloud에서 데이터 로드 성공");
                            
                            // Steam Cloud 로드 성공 시 로컬에도 백업 저장
                            await SaveToLocalBackupAsync();
                            // SaveToLocalBackupAsync catches its own errors, so a failed backup
                            // write never undoes this successful load.
                            return;
                        }
                        else
                        {
                            D.Warn("SteamSaveLoadOperator: Steam Cloud에서 로드한 스토리지가 null입니다.");
                            Container?.ReportIssue(TALNENIXSaveLoadManager.SaveLoadIssue.DeserializeError, "Steam cloud deserialize returned null");
                        }
                    }
                    else
                    {
                        D.Log("SteamSaveLoadOperator: Steam Cloud 데이터가 비어있습니다.");
                    }
                }
                else
                {
                    D.Log("SteamSaveLoadOperator: Steam Cloud 파일이 없습니다.");
                }
            }
            catch (System.Exception e)
            {
                D.Log($"SteamSaveLoadOperator: Steam Cloud 로드 실패 - {e.Message}");
            }

            // 2단계: 로컬 백업 파일에서 로드 시도
            if (HasLocalBackup())
            {
                D.Log("SteamSaveLoadOperator: 로컬 백업 파일에서 데이터를 로드합니다.");
                bool success = await LoadFromLocalBackupAsync();
                if (success)
                    return;
            }
            else
            {
                D.Log("SteamSaveLoadOperator: 로컬 백업 파일도 없습니다. 새로 생성합니다.");
                storage = new LocalStorage(Container.ApplicationVersion);
            }

            // 3단계: 모든 소스에서 로드 실패 시 문제 보고
            if (storage == null)
            {
                Container?.ReportIssue(TALNENIXSaveLoadManager.SaveLoadIssue.DeserializeError, "Steam storage was not loaded from any source");
            }
        }

        /// <summary>
        /// 저장 데이터를 Steam Cloud와 로컬 백업에 저장합니다.
        /// </summary>
        public async UniTask SaveAsync()
        {
            // 먼저 로컬 백업에 저장
            await SaveToLocalBackupAsync();
            
            if (!isSteamInitialized)
            {
                D.Log("SteamSaveLoadOperator: Steam이 초기화되지 않아 로컬 백업만 저장합니다.");
                return;
            }
            
            // Steam Cloud에 저장 시도
            try
            {
                // LocalStorage를 바이너리로 직렬화하여 Base64로 변환 (Steam Cloud는 문자열만 지원)
                string dataBase64 = Convert.ToBase64String(MemoryPack.MemoryPackSerializer.Serialize(ref storage));
                
                D.Log($"SteamSaveLoadOperator: Steam Cloud에 저장 시도: {filename}");
                // A false result is only logged. No issue is reported to Container.
                if (SteamCloudSave.SaveFile(filename, dataBase64))
                {
                    D.Log("SteamSaveLoadOperator: Steam Cloud에 저장 성공");
                }
                else
                {
                    D.Log("SteamSaveLoadOperator: Steam Cloud 저장 실패, 로컬 백업으로 저장됨");
                }
            }
            catch (System.Exception e)
            {
                D.Log($"SteamSaveLoadOperator: Steam Cloud 저장 실패 - {e.Message}, 로컬 백업으로 저장됨");
            }
        }

        /// <summary>
        /// 저장 데이터를 모두 삭제합니다.
        /// Steam Cloud와 로컬 백업을 모두 삭제합니다.
        /// </summary>
        public async UniTask ClearAsync()
        {
            try
            {
                D.Log("SteamSaveLoadOperator: 데이터 초기화 시작");

                // 로컬 백업 파일 삭제
                string localPath = Path.Combine(DataPath, localBackupFilename);
                if (File.Exists(localPath))
                {
                    File.Delete(localPath);
                    D.Log("SteamSaveLoadOperator: 로컬 백업 파일 삭제 완료");
                }

                // Steam Cloud 파일 삭제
                if (isSteamInitialized)
                {
                    try
                    {
                        // A failure here is only logged. A cloud file that survives would be
                        // loaded again by the next MountAsync without isNewGame.
                        SteamCloudSave.DeleteFile(filename);
                        D.Log("SteamSaveLoadOperator: Steam Cloud 파일 삭제 완료");
                    }
                    catch (System.Exception e)
                    {
                        D.Log($"SteamSaveLoadOperator: Steam Cloud 파일 삭제 실패 - {e.Message}");
                    }
                }

                // 새로운 스토리지 생성
                storage.Storage.Clear();
                storage = new LocalStorage(Container.ApplicationVersion);
                D.Log("SteamSaveLoadOperator: 데이터 초기화 완료");

                // Every step above runs synchronously; this line only completes the async method.
                await UniTask.CompletedTask;
            }
            catch (System.Exception e)
            {
                D.Log($"SteamSaveLoadOperator: 데이터 초기화 실패 - {e.Message}");
                // A throw from the local delete skips the cloud delete, but storage is still reset
                // here.
                storage = new LocalStorage(Container.ApplicationVersion);
            }
        }

        /// <summary>
        /// 로컬 백업 파일이 존재하는지 확인합니다.
        /// </summary>
        private bool HasLocalBackup()
        {
            try
            {
                string localPath = Path.Combine(DataPath, localBackupFilename);
                return File.Exists(localPath);
            }
            catch (System.Exception e)
            {
                D.Log($"SteamSaveLoadOperator: 로컬 백업 파일 확인 중 오류 - {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Steam 초기화 완료까지 대기
        /// </summary>
        private async UniTask WaitForSteamInitializationAsync()
        {
            // 최대 30초간 Steam 초기화를 기다림
            const float maxWaitTime = 30f;
            float elapsed = 0f;

            // elapsed counts requested delays rather than measured time. At 0.1s steps against
            // 30s, the loop polls about 300 times, and the real wait can run longer if a delay
            // overruns.
            while (elapsed < maxWaitTime)
            {
                if (Singleton<SteamManager>.Instance != null && 
                    Singleton<SteamManager>.Instance.IsSteamInitialized)
                {
                    D.Log("SteamSaveLoadOperator: Steam 초기화 확인됨");
                    isSteamInitialized = true;
                    return;
                }

                await UniTask.Delay(System.TimeSpan.FromSeconds(0.1f));
                elapsed += 0.1f;
            }

            D.LogWarning($"SteamSaveLoadOperator: Steam 초기화 타임아웃 ({maxWaitTime}s). 로컬 모드로 전환합니다.");
            // MountAsync does not stop on this result. It still attempts the cloud load, and
            // SaveAsync will then write to the local copy only.
            isSteamInitialized = false;
        }

        /// <summary>
        /// 로컬 백업 파일에서 데이터를 로드합니다.
        /// </summary>
        private async UniTask<bool> LoadFromLocalBackupAsync()
        {
            try
            {
                string localPath = Path.Combine(DataPath, localBackupFilename);
                
                // This repeats the check from HasLocalBackup and covers the file being removed
                // between the two calls.
                if (!File.Exists(localPath))
                {
                    D.Log("SteamSaveLoadOperator: 로컬 백업 파일이 존재하지 않습니다.");
                    return false;
                }

                var dataBytes = await File.ReadAllBytesAsync(localPath);
                // Errors in reading or deserializing go to the catch below. They are reported as
                // DeserializeError and the method returns false.
                var result = MemoryPack.MemoryPackSerializer.Deserialize<LocalStorage>(dataBytes);
                
                if (result != null)
                {
                    storage = result;
                    D.Log("SteamSaveLoadOperator: 로컬 백업에서 데이터 로드 성공");
                    return true;
                }
                else
                {
                    D.Warn("SteamSaveLoadOperator: 로컬 백업 역직렬화 결과가 null입니다.");
                    Container?.ReportIssue(TALNENIXSaveLoadManager.SaveLoadIssue.DeserializeError, "Steam local backup deserialize returned null");
                }
            }
            catch (System.Exception e)
            {
                D.Log($"SteamSaveLoadOperator LoadFromLocalBackupAsync Failed: {e.Message}");
                Container?.ReportIssue(TALNENIXSaveLoadManager.SaveLoadIssue.DeserializeError, e.Message);
            }
            
            return false;
        }

        /// <summary>
        /// 로컬 백업 파일에 데이터를 저장합니다.
        /// </summary>
        private async UniTask SaveToLocalBackupAsync()
        {
            // Every error is caught and only logged, so callers cannot tell whether the backup was
            // written.
            try
            {
                if (!Directory.Exists(DataPath))
                    Directory.CreateDirectory(DataPath);

                string localPath = Path.Combine(DataPath, localBackupFilename);
                byte[] data = MemoryPack.MemoryPackSerializer.Serialize(ref storage);
                await File.WriteAllBytesAsync(localPath, data);
                D.Log("SteamSaveLoadOperator: 로컬 백업에 저장 성공");
            }
            catch (System.Exception e)
            {
                D.Log($"SteamSaveLoadOperator SaveToLocalBackupAsync Failed: {e.Message}");
            }
        }
    }
}
