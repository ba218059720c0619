/*
 * Keeps the save as one MemoryPack binary file on local disk, loaded into and written from a
 * single in-memory LocalStorage. Initialize must run first: it creates the empty storage and sets
 * Container, and MountAsync, SaveAsync and ClearAsync all rely on both. MountAsync replaces
 * storage with the file's contents when they deserialize, SaveAsync writes storage back to the
 * same file, and ClearAsync empties storage and deletes the file.
 */
using System.IO;
using TALNENIX.Model;
using Dradaria;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Stores the save as one MemoryPack binary file under persistentDataPath/TALNENIXDatabase,
    /// with no cloud step.
    /// </summary>
    public sealed class LocalSaveLoadOperator : ISaveLoadOperator
    {
        private readonly string filename = "localstorage.bin";

        private LocalStorage storage;

        public string DataPath => Path.Combine(
            UnityEngine.Application.persistentDataPath,
            "TALNENIXDatabase");

        public LocalStorage Storage => storage;

        public bool IsInitialized { get; set; }

        public TALNENIXSaveLoadManager Container { get; set; }

        public void Initialize(TALNENIXSaveLoadManager container)
        {
            // Repeat calls do nothing, so Container and the empty storage from the first call are
            // kept.
            if (IsInitialized)
                return;

            Container = container;
            storage = new LocalStorage(container.ApplicationVersion);
            IsInitialized = true;
            D.Log("LocalSaveLoadOperator InitializeSaveData");
        }

        public async Cysharp.Threading.Tasks.UniTask MountAsync(bool showDialog = false, bool isNewGame = false)
        {
            string filePath = Path.Combine(DataPath, filename);

            // ClearAsync deletes the file, so the read below then throws FileNotFoundException and
            // the catch builds a fresh storage. A new game therefore always starts empty.
            if (isNewGame)
                await ClearAsync();

            try
            {
                var dataBytes = await File.ReadAllBytesAsync(filePath);
                var result = MemoryPack.MemoryPackSerializer.Deserialize<LocalStorage>(dataBytes);
                // On a null result the earlier storage object stays in place rather than being
                // replaced.
                if (result != null)
                    storage = result;
                else
                {
                    D.Warn("LocalSaveLoadOperator: 역직렬화 결과가 null입니다.");
                    Container?.ReportIssue(TALNENIXSaveLoadManager.SaveLoadIssue.DeserializeError, "Local storage deserialize returned null");
                }
            }
            catch (System.Exception e)
            {
                // A missing file or folder is the normal first-run case. Any other error, such as
                // unreadable bytes or an IO fault, leaves storage unchanged and is reported to
                // Container.
                if (e is FileNotFoundException or DirectoryNotFoundException)
                {
                    D.Log("LocalSaveLoadOperator: 저장 파일이 없어 새 스토리지를 생성합니다.");
                    // Container is dereferenced without a null check here, so Initialize must have
                    // run.
                    storage = new LocalStorage(Container.ApplicationVersion);
                }
                else
                {
                    D.Warn("LocalSaveLoadOperator MountAsync Failed: " + e.Message);
                    Container?.ReportIssue(TALNENIXSaveLoadManager.SaveLoadIssue.DeserializeError, e.Message);
                }
            }
        }

        public async Cysharp.Threading.Tasks.UniTask SaveAsync()
        {
            if (!Directory.Exists(DataPath))
                Directory.CreateDirectory(DataPath);

            // Serialization happens after this one-frame wait, so changes made to storage during
            // the current frame are included in the file.
            await Cysharp.Threading.Tasks.UniTask.DelayFrame(1);

            string filePath = Path.Combine(DataPath, filename);
            byte[] data = MemoryPack.MemoryPackSerializer.Serialize(ref storage);
            File.WriteAllBytes(filePath, data);
        }

        public async Cysharp.Threading.Tasks.UniTask ClearAsync()
        {
            await Cysharp.Threading.Tasks.UniTask.DelayFrame(1);

            // The existing LocalStorage object is kept and only its Storage contents are emptied.
            // This needs a non-null storage, which Initialize provides.
            storage.Storage.Clear();

            string filePath = Path.Combine(DataPath, filename);
            if (File.Exists(filePath))
                File.Delete(filePath);
        }
    }
}
