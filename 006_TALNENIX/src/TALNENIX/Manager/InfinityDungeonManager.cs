/*
 * Runs the endless survival dungeon. RuntimeInfinityModeDifficulty raises one difficulty level's
 * rate step by step up to a global cap. InfinityDungeonManager, while idle, moves to the highest
 * level whose start time has passed and grants that level's reward. Each frame it advances the map
 * objects, the global spawners and the boss spawner. When the boss dies it pauses, opens and waits
 * on the loot chests, resumes, and then counts down. After the countdown it caches play time,
 * kills, difficulty and hero state and reloads the scene. Initialization on the new scene reads
 * that cache back. When the dungeon ends, the cache is removed, then the best time, achievements
 * and the leaderboard are recorded.
 */
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TALNENIX.World;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Dradaria;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MyBox;
using Newtonsoft.Json;
using R3;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Runtime copy of one difficulty level. Its rate grows from the configured start value while
    /// Update is called, and it grows only when the level has a DifficultyLoop.
    /// </summary>
    public class RuntimeInfinityModeDifficulty
    {
        readonly DifficultyLoop _difficultyLoop;
        float _timer;

        public int Difficulty { get; }
        public int StartTime { get; }
        public float DifficultyRate { get; private set; }

        public RuntimeInfinityModeDifficulty(InfinityModeDifficultyMeta param)
        {
            Difficulty = param.Difficulty;
            DifficultyRate = param.DifficultyRate;
            _difficultyLoop = param.DifficultyLoop;
            StartTime = param.Start;

            if (_difficultyLoop != null)
            {
                // The loop's AddDifficultyPerSecond value is used as the countdown length between
                // rate increases.
                _timer = _difficultyLoop.AddDifficultyPerSecond;
            }
        }

        public void Update(float deltaTime)
        {
            if (_difficultyLoop == null) return;
            // Scaled by Time.timeScale, so a time scale of 0 stops the ramp.
            _timer -= deltaTime * Time.timeScale;

            if (_timer <= 0)
            {
                float maxDifficultyRate = MMPersistentSingleton<TALNENIXConfigManager>.Instance.DungeonGlobalConfig.GetMaxDifficultyRate;

                DifficultyRate += _difficultyLoop.DifficultyRateToAdd;

                // A rate that turns NaN or infinite is set to the cap rather than kept; any finite
                // rate is clamped to the cap.
                if (float.IsNaN(DifficultyRate) || float.IsInfinity(DifficultyRate))
                {
                    DifficultyRate = maxDifficultyRate;
                    D.LogWarning($"DifficultyRate became invalid (NaN/Infinity), resetting to max: {maxDifficultyRate}");
                }
                else
                {
                    DifficultyRate = Mathf.Min(DifficultyRate, maxDifficultyRate);
                }

                // Carries any overshoot into the next wait. Example: a 10s interval and a timer at
                // -0.3 → the next interval is 9.7s. Only one increase happens per call, however
                // large the overshoot.
                _timer = _difficultyLoop.AddDifficultyPerSecond + (_timer < 0 ? _timer : 0f);
            }
        }
    }

    public class InfinityDungeonManager : DungeonManager
    {
        public InfinityModeConfig Config;

        public float TimeScaleMultiplier = 1f;

        /// <summary>
        /// Keyed by Difficulty. It must contain _currentDifficulty, which starts at 0, so a level-0
        /// entry is needed or the lookups in DifficultyRate and UpdateDifficulty throw.
        /// </summary>
        Dictionary<int, RuntimeInfinityModeDifficulty> _difficultyConfigTable;
        Dictionary<int, DifficultyBaseSpawnLootTableSetting> _spawnLootTableByDifficulty;

        int _currentDifficulty;
        /// <summary>
        /// Levels whose drop has already been spawned in this scene. A new set is created on each
        /// Initialization.
        /// </summary>
        HashSet<int> _rewardedDifficulties;
        List<SignalData> _runtimeSignals;
        CompositeDisposable _disposables = new();

        float _updateInterval = 1f;
        bool _isEndInfinityDungeonProcess;
        bool _isReloadScheduled;
        /// <summary>
        /// Default countdown; EndInfinityDungeonProcess replaces it with 1s before a reload.
        /// </summary>
        float _timeBeforeReloadScene = 2f;

        List<MapObject> _mapObjects; // 普通地圖物件生成器列表
        List<GlobalSpawner> _globalSpawners; // 全局生成器列表
        BossSpawner _bossSpawner; // Boss 生成器

        [SerializeField] List<SurvivalAchievement> _survivalAchievements;
        [SerializeField] private BGMControl bgmControl;

        public Dictionary<int, DifficultyBaseSpawnLootTableSetting> SpawnLootTableByDifficulty => _spawnLootTableByDifficulty;
        public bool IsReloadScheduled => _isReloadScheduled;
        /// <summary>
        /// Normal and boss music both use bgmControl's clip when it is set, and fall back to the
        /// base clips otherwise.
        /// </summary>
        public override AudioClip BossBGMClip => bgmControl?.GetAudioClip() ?? base.BossBGMClip;

        public override AudioClip BGMClip => bgmControl?.GetAudioClip() ?? base.BGMClip;
        public List<RuntimeInfinityModeDifficulty> AllDifficulties => _difficultyConfigTable.Values.ToList();
        public override DungeonCacheType DungeonType => DungeonCacheType.Infinity;

        public override float DifficultyRate
        {
            get
            {
                // The current level's ramped rate, passed through the global config's conversion
                // when that config exists.
                var currentDifficultyData = _difficultyConfigTable[_currentDifficulty];
                float rate = currentDifficultyData.DifficultyRate;

                var globalConfig = MMPersistentSingleton<TALNENIXConfigManager>.Instance.DungeonGlobalConfig;
                if (globalConfig != null)
                {
                    rate = globalConfig.GetDifficultyRate(rate);
                }

                return rate;
            }
        }

        public float PlayTime
        {
            // PlayTime and DungeonTimeLapse are one value, so restoring PlayTime from the cache
            // also moves the clock that UpdateDifficulty compares against.
            get => DungeonTimeLapse.Value;
            private set
            {
                DungeonTimeLapse.Value = value;
            }
        }

        protected override void DungeonDestoryProcess()
        {
            base.DungeonDestoryProcess();
            // Covers the case where the boss never died; removing the handler a second time, after
            // HandleEnemyRemoved already did, is a no-op.
            EnemyManager.OnEnemyRemoved -= HandleEnemyRemoved;
            _disposables.Dispose();
        }

        protected override void Initialization()
        {
            // InitializeInfinityDungeonState sets _initialized at the end, so a second call
            // returns here.
            if (_initialized) return;

            // Raises DOTween's pool capacity to 1000 tweeners and 100 sequences.
            DOTween.SetTweensCapacity(1000, 100);
            _stateMachine = new MMStateMachine<DungeonState>(gameObject, false);
            _stateMachine.ChangeState(DungeonState.DungeonIdle);

            _currentDifficulty = 0;
            _rewardedDifficulties = new HashSet<int>();

            // Without a map Bgm, the existing bgmClip is kept.
            if (Config.Map.Bgm != null)
            {
                bgmClip = Config.Map.Bgm;
            }

            InitializeBGMModes();

            DungeonGlobalConfigSO dungeonGlobalConfig = MMPersistentSingleton<TALNENIXConfigManager>.Instance.DungeonGlobalConfig;
            if (dungeonGlobalConfig != null)
            {
                goldFishBGMClip = dungeonGlobalConfig.GoldFishBGM;
            }

            if (Config.Map.EquipmentLootTable != null)
            {
                equipmentLootTable = Config.Map.EquipmentLootTable;
            }

            if (Config.Map.ArtifactLootTable != null)
            {
                artifactLootTable = Config.Map.ArtifactLootTable;
            }

            CacheDifficultyConfig();
            CalculateDungeonExpRewardRate();
            CreateMapObjects();

            MMSingleton<DungeonFloorLoader>.Instance.SetFloorSprite(Config.Map.GroundBaseSprite);

            RegisterEvents();
            InitializeInfinityDungeonState();
        }

        void CacheDifficultyConfig()
        {
            _difficultyConfigTable = new Dictionary<int, RuntimeInfinityModeDifficulty>();
            foreach (var param in Config.DifficultyConfig.DifficultyMetaList)
            {
                // Dictionary.Add throws if two metas share a Difficulty.
                _difficultyConfigTable.Add(param.Difficulty, new RuntimeInfinityModeDifficulty(param));
            }
        }

        protected override void CalculateDungeonExpRewardRate()
        {
            dungeonExpRewardRate = Config.DungeonExpRate;
        }

        void CreateMapObjects()
        {
            // ToDictionary throws on duplicate Difficulty values; map objects look up their
            // per-level loot settings in this table.
            _spawnLootTableByDifficulty = Config.Map.DifficultyBaseSpawnLootTableSettings.ToDictionary(x => x.Difficulty, x => x);
            // Every map object's X,Y is handed to each global spawner as a possible spawn point.
            List<Vector2> spawnPositions = Config.Map.Objects.Select(y => new Vector2(y.X, y.Y)).ToList();

            // 普通地圖物件生成器列表
            _mapObjects = Config.Map.Objects.Select(x => new MapObject(x, _spawnLootTableByDifficulty)).ToList();

            // 全局生成器列表
            _globalSpawners = Config.Map.GlobalSpawnLootTableSettings.Select(x => new GlobalSpawner(x, spawnPositions)).ToList();

            // boss 生成器
            _bossSpawner = new BossSpawner(Config.Map.BossSpawnerData);
            // Unsubscribed in HandleEnemyRemoved once the boss dies, or in DungeonDestoryProcess.
            // This subscription is on a static event, so the manager stays referenced until then.
            EnemyManager.OnEnemyRemoved += HandleEnemyRemoved;
        }

        protected override void ProcessDungeonState()
        {
            if (_stateMachine == null) return;
            switch (_stateMachine.CurrentState)
            {
                case DungeonState.DungeonIdle:
                    CaseDungeonIdle();
                    break;
                case DungeonState.DungeonStart:
                    CaseDungeonStart();
                    break;
                case DungeonState.DungeonStop:
                    CaseDungeonStop();
                    break;
                case DungeonState.DungeonWaitRevive:
                    CaseDungeonWaitRevive();
                    break;
                case DungeonState.DungeonFail:
                    CaseDungeonFail();
                    break;
            }
        }

        protected override void CaseDungeonStart()
        {
            // Runs once per start: it fires the start event, opens the slot machine popup, and
            // returns straight to Idle, where the difficulty updates happen.
            OnDungeonStart.OnNext(Unit.Default);
            PopupManager.OpenPopup(PopupType.InfinityModeSlotMachinePopup);

            // 地圖音樂
            _stateMachine.ChangeState(DungeonState.DungeonIdle);
            SetBGM(BGMType.Normal);
        }

        protected override void CaseDungeonIdle()
        {
            UpdateDifficulty();
        }

        protected override void UpdateDungeonTimeLapse(float deltaTime)
        {
            if (IsPaused) return;
            if (_isEndInfinityDungeonProcess) return;

            // While a reload is pending, elapsed time and all spawners are frozen and only this
            // countdown runs; when it expires, the game pauses and the scene reloads.
            if (_isReloadScheduled)
            {
                _timeBeforeReloadScene -= deltaTime;

                if (_timeBeforeReloadScene < 0)
                {
                    _isReloadScheduled = false;
                    Pause();
                    ReloadInfinityDungeon();
                }

                return;
            }

            base.UpdateDungeonTimeLapse(deltaTime);

            foreach (var mapObject in _mapObjects.Where(m => m.IsActive))
            {
                // The current level is pushed to each active map object every frame, before its
                // update, so a level change takes effect on the next tick.
                mapObject.SetDifficulty(_currentDifficulty);
                mapObject.Update(deltaTime);
            }

            foreach (var spawner in _globalSpawners.Where(s => s.IsActive))
            {
                spawner.Update(deltaTime);
            }

            if (_bossSpawner != null && _bossSpawner.IsActive)
            {
                _bossSpawner.Update(deltaTime);
            }
        }

        private void HandleEnemyRemoved(EnemyState enemy)
        {
            if (_bossSpawner == null) return;

            // Only the boss ends the run. The handler is removed first so the end sequence starts
            // once.
            if (_bossSpawner.IsBossEnemy(enemy.InitialId))
            {
                EnemyManager.OnEnemyRemoved -= HandleEnemyRemoved;
                _bossSpawner.OnBossDeath(enemy.Position);
                EndInfinityDungeonProcess();
            }
        }

        async void EndInfinityDungeonProcess()
        {
            // The flag and Pause block UpdateDungeonTimeLapse until the end of this method. After
            // that the reload countdown (1s) runs, which puts the reload after 4s, chest looting,
            // 2s and 1s.
            _isEndInfinityDungeonProcess = true;
            Pause();

            _timeBeforeReloadScene = 1f;
            _isReloadScheduled = true;

            await UniTask.Delay(4000, false, PlayerLoopTiming.Update);
            MMSingleton<LootChestManager>.Instance.OpenAllValidChest();

            // Checks once per frame until every chest is looted, with no timeout.
            while (!MMSingleton<LootChestManager>.Instance.IsAllChestLooted())
            {
                await UniTask.Yield();
            }

            MMSingleton<MagneticManager>.Instance.EnableAllMagnetic();

            await UniTask.Delay(2000, false, PlayerLoopTiming.Update);

            _isEndInfinityDungeonProcess = false;
            Resume();
        }

        void ReloadInfinityDungeon()
        {
            try
            {
                var hero = MMSingleton<HeroManager>.Instance?.Hero;
                // The cache keeps time, kills, level, gold fish uses and hero state. A missing
                // hero saves an empty hero state.
                var cacheData = new InfinityDungeonCache
                {
                    PlayTime = PlayTime,
                    KillCount = KillCount,
                    Difficulty = _currentDifficulty,
                    GoldFishUsedCount = GoldFishPower.DungeonUseCount,
                    HeroState = hero != null ? hero.CreateInfinityHeroState() : new InfinityDungeonHeroState()
                };
                MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.INFINITY_DUNGEON_CACHE, cacheData);
            }
            catch (System.Exception ex)
            {
                D.LogError($"Infinity dungeon reload cache save failed: {ex.Message}");
            }
            finally
            {
                // In finally, so the game resumes and the scene reloads even when saving the cache
                // throws.
                Resume();
                MMPersistentSingleton<SceneNavigator>.Instance.LoadScene(SceneNavigatorKey.INFINITY_DUNGEON,
                    MoreMountains.Tools.MMLoadScene.LoadingSceneModes.MMSceneLoadingManager);
            }
        }

        void UpdateDifficulty()
        {
            int currentDifficulty = _currentDifficulty;

            // Ends on the highest level whose StartTime is strictly below elapsed time. Example:
            // starts 0/60/120 at 130s → level 2.
            foreach (var data in _difficultyConfigTable.Values)
            {
                if (data.StartTime < DungeonTimeLapse.Value && data.Difficulty > _currentDifficulty)
                {
                    _currentDifficulty = data.Difficulty;
                }
            }

            // A jump over several levels rewards only the level it lands on; for example a jump
            // from 0 to 2 calls DropModeReward(2) only.
            if (_currentDifficulty > currentDifficulty)
            {
                // 發放難度獎勵
                DropModeReward(_currentDifficulty);
            }

            // Only the current level's rate is ramped, so a level the run has passed keeps its
            // last rate.
            _difficultyConfigTable[_currentDifficulty].Update(Time.deltaTime);
        }

        protected override IEnumerator DungeonEndRoutine(bool isDungeonCleared)
        {
            if (OnDungeonClearFeedback)
                yield return new WaitForSecondsRealtime(OnDungeonClearFeedback.TotalDuration);

            // Removing the cache makes the next entry start from zero instead of resuming.
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Remove(LocalSaveKey.INFINITY_DUNGEON_CACHE);

            RecordInfinityModeScore();
            PopupManager.OpenPopup(PopupType.InfinityModeResultPopup);
        }

        protected override void OnHeroEvent(HeroEventTypes type, HeroActor hero)
        {
            switch (type)
            {
                case HeroEventTypes.HeroReady:
                    {
                        PlayDungeon();
                    }
                    break;

                case HeroEventTypes.HeroDeath:
                    {
                        _stateMachine.ChangeState(DungeonState.DungeonFail);
                    }
                    break;
            }
        }

        /// <summary>
        /// 初始化本周追猎模式状态
        /// </summary>
        void InitializeInfinityDungeonState()
        {
            var cacheData = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Get<InfinityDungeonCache>(LocalSaveKey.INFINITY_DUNGEON_CACHE, null);

            _canRevive = false;
            _initialized = true;
            _isReloadScheduled = false;

            if (cacheData != null)
            {
                PlayTime = cacheData.PlayTime;

                // A cached level is used only when it is above the 0 set in Initialization.
                if (cacheData.Difficulty > _currentDifficulty)
                {
                    _currentDifficulty = cacheData.Difficulty;
                }

                KillCount = cacheData.KillCount;
                GoldFishPower.DungeonUseCount = cacheData.GoldFishUsedCount;
            }
            else
            {
                // With no cache, the run starts fresh: time, kills and gold fish uses are all
                // zeroed.
                PlayTime = 0;
                KillCount = 0;
                GoldFishPower.DungeonUseCount = 0;
            }

            D.Log($"InfinityDungeonManager InitializeInfinityDungeonState: {PlayTime}, {KillCount}");
        }

        async void RecordInfinityModeScore()
        {
            // Without a CharacterManager nothing is recorded, not even the local best time.
            if (!MMSingleton<CharacterManager>.HasInstance) return;

            var leaderboardService = LeaderboardServiceFactory.CreateLeaderboardService();
            // Seconds become whole milliseconds, truncated: 125.4567s → 125456.
            var scoreMs = (long)(PlayTime * 1000);
            var heroType = MMSingleton<CharacterManager>.Instance.CurrentHero.Type;

            UpdateBestTimeRecord();
            CheckSurvivalAchievements(scoreMs);

            // async void, so a failure here is not seen by RecordInfinityModeScore's caller.
            var entry = await leaderboardService.RecordScoreAsync(LeaderboardType.InfinityDungeon, scoreMs, heroType);
            D.Log($"Infinity Mode Score Recorded: {entry}");
        }

        void CheckSurvivalAchievements(long score)
        {
            foreach (var sa in _survivalAchievements)
            {
                // Minutes are converted to milliseconds to match the score; for example 10 minutes
                // needs a score of at least 600000.
                if (sa.Achievement != null && score >= sa.SurvivalTimeMinutes * 60000L)
                {
                    var achievement = sa.Achievement.runtimeClone as AchievementData;

                    // Only the runtime clone is unlocked, and only when it is an AchievementData
                    // that has not yet reached MaxScore.
                    if (achievement != null && achievement.CurrentScore < achievement.MaxScore)
                    {
                        achievement.SetUnlocked();
                    }
                }
            }
        }

        void UpdateBestTimeRecord()
        {
            var localStorage = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage;
            float currentBestTime = localStorage.Get(LocalSaveKey.INFINITY_MODE_BEST_TIME, 0f);
            int currentBestDifficulty = localStorage.Get(LocalSaveKey.INFINITY_MODE_BEST_DIFFICULTY, 1);

            // The flag is cleared on every run and set again only when this run's time beats the
            // stored best.
            localStorage.Set(LocalSaveKey.INFINITY_MODE_IS_NEW_RECORD, false);

            if (PlayTime > currentBestTime)
            {
                localStorage.Set(LocalSaveKey.INFINITY_MODE_BEST_TIME, PlayTime);
                localStorage.Set(LocalSaveKey.INFINITY_MODE_IS_NEW_RECORD, true);
            }

            // Best level is tracked separately from best time and defaults to 1, so levels 0 and 1
            // are never written.
            if (_currentDifficulty > currentBestDifficulty)
            {
                localStorage.Set(LocalSaveKey.INFINITY_MODE_BEST_DIFFICULTY, _currentDifficulty);
            }
        }

        void DropModeReward(int difficulty)
        {
            // Each level pays out at most once per scene.
            if (_rewardedDifficulties.Contains(difficulty))
                return;

            InfinityModePlayRewardData data = Config.GetPlayRewardData(difficulty);

            if (data == null)
                return;

            if (data.Drop != null)
            {
                // 獲得獎勵的位置
                var spawnPos = MMSingleton<HeroManager>.Instance.Hero.transform.position;
                // Scatters the drop within a circle whose radius is the length of
                // DropRandomOffset; z is left unchanged.
                Vector2 randomOffset = Random.insideUnitCircle * data.DropRandomOffset.magnitude;
                spawnPos.x += randomOffset.x;
                spawnPos.y += randomOffset.y;

                var requests = MMSingleton<LootCreateManager>.Instance.CreateLootRequests(
                    LootActorType.LootActor, data.Drop, data.DropCount, spawnPos);

                foreach (var request in requests)
                {
                    MMSingleton<LootCreateManager>.Instance.Create(request);
                }

                // A level is marked only when it had a Drop, so levels with no data or no Drop are
                // not recorded.
                _rewardedDifficulties.Add(difficulty);
            }
        }
    }

    /// <summary>
    /// Static, parameterless event for adventure-mode updates; handlers are added with Register and
    /// all fired by Trigger.
    /// </summary>
    public struct AdventureModeUpdateEvent
    {
        public delegate void Delegate();

        static event Delegate OnEvent;
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)] // 靜態事件在輸入遊戲時會不會因為Mono其他靜態事件而不被清空，導致邏輯不正確，因此被動態清空

        static void RuntimeInitialization()

        {

            OnEvent = null; // Reset the event to null when the domain is reloaded

        }

        public static void Register(Delegate callback)
        {
            // Delegates combine by multicast, so registering the same callback twice makes it run
            // twice; each Unregister removes one copy.
            OnEvent += callback;
        }

        public static void Unregister(Delegate callback)
        {
            OnEvent -= callback;
        }

        public static void Trigger()
        {
            // Does nothing when no handler is registered.
            OnEvent?.Invoke();
        }
    }
}
