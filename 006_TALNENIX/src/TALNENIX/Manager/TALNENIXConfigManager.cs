/*
 * Holds the game's configuration assets as a persistent singleton and exposes them through
 * instance and static properties. Three settings come only from inspector fields. The stat
 * description config and the dungeon global config fall back to Resources.Load from the Configs
 * folder whenever their field is null. The stat config is loaded by Initialize from Awake and
 * again on access; the dungeon config is loaded only on first access. Release clears the stat
 * config and the initialized flag, so a later Initialize or access loads it again.
 */
using TALNENIX.Common;
using TALNENIX.Loot;
using TALNENIX.Model;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class TALNENIXConfigManager : MMPersistentSingleton<TALNENIXConfigManager>
    {
        [SerializeField] private StatTypeDescConfigSO _statTypeLocalizedStringConfig;
        [SerializeField] private LootSizeConfigSetting _lootSizeConfigSetting;
        [SerializeField] private DungeonExpLootSetting _dungeonExpLootSetting;
        [SerializeField] private DungeonLootTableSetting _dungeonLootTableSetting;
        [SerializeField] private DungeonGlobalConfigSO _dungeonGlobalConfig;
        [SerializeField] private int _autoShredThreshold = 1000;
        
        // === runtime check flag ===
        private bool _isInitialized = false;

        public StatTypeDescConfigSO StatTypeLocalizedStringConfig
        {
            get
            {
                // If loading fails the field stays null, so every access retries Resources.Load
                // and logs the warning again.
                if (_statTypeLocalizedStringConfig == null)
                {
                    LoadStatTypeLocalizedStringConfig();
                }
                return _statTypeLocalizedStringConfig;
            }
        }

        public LootSizeConfigSetting LootSizeConfigSetting => _lootSizeConfigSetting;
        public DungeonExpLootSetting DungeonExpLootSetting => _dungeonExpLootSetting;
        public DungeonLootTableSetting DungeonLootTableSetting => _dungeonLootTableSetting;
        public DungeonGlobalConfigSO DungeonGlobalConfig
        {
            get
            {
                if (_dungeonGlobalConfig == null)
                {
                    LoadDungeonGlobalConfig();
                }
                return _dungeonGlobalConfig;
            }
        }

        /// <summary>
        /// These static shortcuts resolve through Instance on every call.
        /// </summary>
        public static StatTypeDescConfigSO StatTypeConfig => Instance.StatTypeLocalizedStringConfig;
        public static DungeonGlobalConfigSO DungeonGlobal => Instance.DungeonGlobalConfig;
        public static bool IsInitialized => Instance._isInitialized;
        public static int AutoShredThreshold => Instance._autoShredThreshold;

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        public void Initialize()
        {
            // Repeated calls only log and return, so the assets load once per initialized period;
            // after Release, a call loads them again.
            if (_isInitialized)
            {
                D.Log("TALNENIXConfigManager는 이미 초기화되었습니다.");
                return;
            }

            LoadAllConfigs();
            _isInitialized = true;
            D.Log("TALNENIXConfigManager 초기화 완료");
        }

        public void Release()
        {
            // Only the stat config is cleared; the dungeon config and the inspector settings keep
            // their references.
            _statTypeLocalizedStringConfig = null;
            _isInitialized = false;
            D.Log("TALNENIXConfigManager 리소스 해제 완료");
        }

        private void LoadAllConfigs()
        {
            // The dungeon global config is not loaded here but on the first read of
            // DungeonGlobalConfig.
            LoadStatTypeLocalizedStringConfig();
        }

        private void LoadStatTypeLocalizedStringConfig()
        {
            if (_statTypeLocalizedStringConfig != null)
                return;

            _statTypeLocalizedStringConfig = Resources.Load<StatTypeDescConfigSO>("Configs/StatTypeLocalizedStringConfig");
            
            if (_statTypeLocalizedStringConfig == null)
            {
                D.Warn("StatTypeLocalizedStringConfig를 로드할 수 없습니다. Resources/Configs/StatTypeLocalizedStringConfig 경로를 확인하세요.");
                return;
            }

            D.Log("StatTypeLocalizedStringConfig 로드 완료");
        }
        
        private void LoadDungeonGlobalConfig()
        {
            if (_dungeonGlobalConfig != null)
                return;
            
            // No warning is logged when the asset is missing; the getter returns null and the next
            // access tries again.
            _dungeonGlobalConfig = Resources.Load<DungeonGlobalConfigSO>("Configs/DungeonGlobalConfig");
        }
    }
}
