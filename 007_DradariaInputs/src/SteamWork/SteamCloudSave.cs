using System.Text;
using Steamworks;

namespace Dradaria.SteamWork
{
    /// <summary>
    /// Text files in Steam Cloud (UTF-8). Without Steam no file exists and none is written.
    /// </summary>
    public static class SteamCloudSave
    {
        public static bool FileExists(string fileName) => SteamManager.IsReady && SteamRemoteStorage.FileExists(fileName);

        /// <summary>The file's text, or null when it does not exist.</summary>
        public static string LoadFile(string fileName)
        {
            if (!FileExists(fileName)) return null;
            var data = new byte[SteamRemoteStorage.GetFileSize(fileName)];
            int read = SteamRemoteStorage.FileRead(fileName, data, data.Length);
            return Encoding.UTF8.GetString(data, 0, read);
        }

        public static bool SaveFile(string fileName, string content)
        {
            if (!SteamManager.IsReady) return false;
            var data = Encoding.UTF8.GetBytes(content ?? string.Empty);
            return SteamRemoteStorage.FileWrite(fileName, data, data.Length);
        }

        public static bool DeleteFile(string fileName) => SteamManager.IsReady && SteamRemoteStorage.FileDelete(fileName);
    }
}
