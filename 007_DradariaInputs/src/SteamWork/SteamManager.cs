using System;
using Steamworks;

namespace Dradaria.SteamWork
{
    /// <summary>
    /// Starts the Steam API once for the whole run and pumps its callbacks each frame. When Steam is not
    /// running, IsSteamInitialized stays false and every Steam feature is off.
    /// </summary>
    public class SteamManager : Singleton<SteamManager>
    {
        private Callback<GameOverlayActivated_t> _overlayCallback;

        public bool IsSteamInitialized { get; private set; }

        public ulong UserSteamId { get; private set; }

        public string UserPersonaName { get; private set; } = string.Empty;

        /// <summary>Raised when the Steam overlay opens or closes.</summary>
        public event Action OnSteamOverlayStateChanged;

        protected override void Awake()
        {
            base.Awake();
            if (HasInstance && Instance != this) return;
            DontDestroyOnLoad(gameObject);

            try
            {
                IsSteamInitialized = SteamAPI.Init();
            }
            catch (Exception e)
            {
                D.LogWarning($"SteamManager: SteamAPI.Init failed: {e.Message}");
            }

            if (!IsSteamInitialized)
            {
                D.LogWarning("SteamManager: Steam is not running; Steam features are off.");
                return;
            }

            UserSteamId = SteamUser.GetSteamID().m_SteamID;
            UserPersonaName = SteamFriends.GetPersonaName();
            _overlayCallback = Callback<GameOverlayActivated_t>.Create(_ => OnSteamOverlayStateChanged?.Invoke());
            D.Log($"SteamManager: Steam initialized for {UserPersonaName} ({UserSteamId})");
        }

        private void Update()
        {
            if (IsSteamInitialized) SteamAPI.RunCallbacks();
        }

        private void OnDestroy()
        {
            if (!IsSteamInitialized) return;
            _overlayCallback?.Dispose();
            SteamAPI.Shutdown();
            IsSteamInitialized = false;
        }

        /// <summary>Whether Steam calls can be made now.</summary>
        internal static bool IsReady => Instance.IsSteamInitialized;
    }
}
