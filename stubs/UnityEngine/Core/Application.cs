// Stand-in for UnityEngine.Application: a running player on this machine. persistentDataPath is the
// folder the host or a test sets through Engine.SetPersistentDataPath; Quit raises quitting and
// OnApplicationQuit and marks the application as quit; logMessageReceived carries what Debug logs.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, Switch = 32, GameCoreXboxSeries = 36, GameCoreXboxOne = 37, PS5 = 38 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Hindi, Unknown }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Application
    {
        internal static string persistentDataPathValue;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;
        public static event Action<bool> focusChanged;

        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(persistentDataPathValue))
                {
                    persistentDataPathValue = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
                }
                Directory.CreateDirectory(persistentDataPathValue);
                return persistentDataPathValue;
            }
        }

        public static string dataPath => AppContext.BaseDirectory;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string temporaryCachePath => Path.GetTempPath();

        public static bool isPlaying => true;

        public static bool isEditor => false;

        public static bool isFocused => true;

        public static bool isMobilePlatform => false;

        public static bool isConsolePlatform => false;

        public static bool isBatchMode => true;

        public static bool runInBackground { get; set; } = true;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Reports a Linux player whatever machine this runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static string version => "1.0";

        public static string unityVersion => "2022.3";

        public static string productName => "Game";

        public static string companyName => "DefaultCompany";

        public static string identifier => "com.DefaultCompany.Game";

        public static SystemLanguage systemLanguage => SystemLanguage.English;

        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;

        public static bool HasQuit { get; private set; }

        public static void Quit() => Quit(0);

        /// <summary>
        /// The exit code is ignored and the process keeps running, unlike a Unity player, which
        /// exits.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null)
                foreach (Func<bool> f in wantsToQuit.GetInvocationList())
                    if (!f()) return;
            HasQuit = true;
            Lifecycle.ApplicationQuit();
            quitting?.Invoke();
        }

        /// <summary>
        /// Only logs the address and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }

        internal static void ResetQuit() => HasQuit = false;
    }
}
