using System.Collections;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TALNENIX.World;
using Cysharp.Threading.Tasks;
using Dradaria;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using Welnoria;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Runs a dungeon: a state machine stepped every frame, the play clock, kill count, BGM and the
    /// stage's loot tables. The story dungeon takes its stage from the scene parameters; the
    /// infinity and adventure managers override the hooks.
    /// </summary>
    public class DungeonManager : MMSingleton<DungeonManager>
    {
        [Header("Audio")]
        [SerializeField] protected AudioClip bgmClip;
        [SerializeField] protected AudioClip goldFishBGMClip;

        [Header("Loot")]
        [SerializeField] protected EquipmentBaseLootTableData equipmentLootTable;
        [SerializeField] protected ArtifactBaseLootTableData artifactLootTable;
        [SerializeField] protected DataLibrary heroInventory;

        [Header("Feedbacks")]
        public MMF_Player OnDungeonStartFeedback;
        public MMF_Player OnDungeonEndFeedback;
        public MMF_Player OnDungeonClearFeedback;

        public readonly Subject<Unit> OnDungeonStart = new Subject<Unit>();
        public readonly Subject<Unit> OnDungeonClear = new Subject<Unit>();
        public readonly Subject<Unit> OnDungeonFail = new Subject<Unit>();
        public readonly Subject<Unit> OnDungeonWaveStart = new Subject<Unit>();
        public readonly Subject<float> OnDungeonExp = new Subject<float>();

        /// <summary>
        /// Seconds played, advanced while the dungeon plays and is not paused.
        /// </summary>
        public readonly ReactiveProperty<float> DungeonTimeLapse = new ReactiveProperty<float>(0f);
        /// <summary>
        /// DungeonTimeLapse when the dungeon was cleared.
        /// </summary>
        public readonly ReactiveProperty<float> DungeonClearTimeLapse = new ReactiveProperty<float>(0f);

        protected bool _initialized;
        protected MMStateMachine<DungeonState> _stateMachine;
        protected bool _canRevive;
        protected bool _isPaused;
        protected bool _isPlaying;
        protected float _delayBeforeWaveCounter;
        /// <summary>
        /// Resources earned in this run: initial guid to amount.
        /// </summary>
        protected Dictionary<string, int> _earnedDict = new Dictionary<string, int>();

        protected float dungeonDifficultyRate = 1f;
        protected float dungeonExpRewardRate = 1f;

        protected int currentWaveIdx;
        protected List<int> currentWaveIdxList = new List<int>();
        protected DungeonWave currentWave;

        protected long dungeonStarted;
        protected long dungeonEnded;

        protected StageSetting _stageSetting;
        protected BGMType _currentBGMType = BGMType.Normal;
        protected AudioSource _bgmSource;
        protected readonly Dictionary<BGMType, AudioClip> _bgmClips = new Dictionary<BGMType, AudioClip>();
        protected readonly Dictionary<BGMType, float> _bgmTimes = new Dictionary<BGMType, float>();

        public int KillCount { get; protected set; }
        public bool IsPaused => _isPaused;
        /// <summary>
        /// From PlayDungeon until the dungeon stops, clears or fails; pausing does not change it.
        /// </summary>
        public bool IsPlaying => _isPlaying;
        public bool CanRevive => _canRevive;
        public DungeonState CurrentDungeonState => _stateMachine != null ? _stateMachine.CurrentState : DungeonState.DungeonIdle;
        public Dictionary<string, int> EarnedDict => _earnedDict;
        public EquipmentBaseLootTableData EquipmentLootTable => equipmentLootTable;
        public ArtifactBaseLootTableData ArtifactLootTable => artifactLootTable;
        public int MaxWaves => _stageSetting != null ? _stageSetting.waves.Count : 0;
        /// <summary>
        /// The stage id ("chapter-stage") of the story stage being played.
        /// </summary>
        public string Chapter => SceneNavigator.HasInstance ? SceneNavigator.Instance.param.stageId : string.Empty;

        public virtual DungeonCacheType DungeonType => DungeonCacheType.DungeonNode;
        public virtual float DifficultyRate => dungeonDifficultyRate;
        public float GetExpRewardRate => dungeonExpRewardRate;
        public virtual AudioClip BGMClip => bgmClip;
        public virtual AudioClip BossBGMClip => _stageSetting != null && _stageSetting.bossBGM != null ? _stageSetting.bossBGM : bgmClip;

        protected override void Awake()
        {
            base.Awake();
            OnDungeonClear.Subscribe(_ => _isPlaying = false);
            OnDungeonFail.Subscribe(_ => _isPlaying = false);
        }

        protected virtual void Start()
        {
            Initialization();
        }

        protected virtual void Update()
        {
            if (!_initialized) return;
            ProcessDungeonState();
            UpdateDungeonTimeLapse(Time.deltaTime);
        }

        protected virtual void OnDestroy()
        {
            DungeonDestoryProcess();
        }

        /// <summary>
        /// The story dungeon: the stage comes from the scene parameters.
        /// </summary>
        protected virtual void Initialization()
        {
            if (_initialized) return;

            _stateMachine = new MMStateMachine<DungeonState>(gameObject, false);
            _stateMachine.ChangeState(DungeonState.DungeonIdle);

            _stageSetting = SceneNavigator.HasInstance ? SceneNavigator.Instance.param.stageSetting : null;
            if (_stageSetting != null)
            {
                if (_stageSetting.stageBGM != null) bgmClip = _stageSetting.stageBGM;
                if (_stageSetting.EquipmentLootTable != null) equipmentLootTable = _stageSetting.EquipmentLootTable;
                if (_stageSetting.ArtifactLootTable != null) artifactLootTable = _stageSetting.ArtifactLootTable;
            }

            CalculateDungeonDifficulty();
            CalculateDungeonExpRewardRate();
            InitializeBGMModes();
            RegisterEvents();
            _initialized = true;
        }

        protected virtual void RegisterEvents()
        {
            HeroEvent.Register(OnHeroEvent);
            DungeonEnemyStatusEvent.Register(OnEnemyStatus);
        }

        protected virtual void DungeonDestoryProcess()
        {
            HeroEvent.Unregister(OnHeroEvent);
            DungeonEnemyStatusEvent.Unregister(OnEnemyStatus);
        }

        private void OnEnemyStatus(DungeonEnemyStatusTypes type, EventOriginType origin)
        {
            if (type == DungeonEnemyStatusTypes.EnemyKilled && origin != EventOriginType.Dungeon)
                KillCount++;
        }

        protected virtual void CalculateDungeonDifficulty()
        {
            dungeonDifficultyRate = _stageSetting != null ? _stageSetting.Difficulty : 1f;
        }

        protected virtual void CalculateDungeonExpRewardRate()
        {
            dungeonExpRewardRate = _stageSetting != null ? _stageSetting.ExpRewardRate : 1f;
        }

        #region Control
        public virtual void PlayDungeon()
        {
            _isPlaying = true;
            _isPaused = false;
            _stateMachine.ChangeState(DungeonState.DungeonStart);
        }

        public virtual void StopDungeon()
        {
            _stateMachine.ChangeState(DungeonState.DungeonStop);
        }

        public virtual void Pause()
        {
            _isPaused = true;
        }

        public virtual void Resume()
        {
            _isPaused = false;
        }

        public virtual void StopAllSpawn()
        {
            if (EnemyManager.HasInstance)
                EnemyManager.Instance.IsSpawnStopped = true;
        }

        /// <summary>
        /// Returns the new enemy's id, or null when the id has no enemy data.
        /// </summary>
        public virtual string SpawnEnemy(string initialId, Vector2 position, float delay, bool isSpawnedByBullet)
        {
            return EnemyManager.Instance.SpawnEnemy(new RequestSpawnEnemy(initialId, position, delay, isSpawnedByBullet));
        }

        /// <summary>
        /// Spawn positions are offsets from this manager's position.
        /// </summary>
        public virtual Vector2 GetSpawnCenter()
        {
            return transform.position;
        }
        #endregion

        #region Stage info
        public bool TryGetCurrentStageInfo(out string dungeonTreeId, out string stageId, out StageSetting stageSetting)
        {
            var param = SceneNavigator.HasInstance ? SceneNavigator.Instance.param : null;
            dungeonTreeId = param?.dungeonTreeId;
            stageId = param?.stageId;
            stageSetting = param?.stageSetting;
            return stageSetting != null;
        }

        /// <summary>
        /// The stage after the current one in the same chapter.
        /// </summary>
        public bool TryGetNextStageInfo(out string dungeonTreeId, out string stageId, out StageSetting stageSetting)
        {
            return TryGetNextStage(false, out dungeonTreeId, out stageId, out stageSetting);
        }

        /// <summary>
        /// The first stage after the current one in the same chapter that can be entered.
        /// </summary>
        public bool TryGetNextValidStageInfo(out string dungeonTreeId, out string stageId, out StageSetting stageSetting)
        {
            return TryGetNextStage(true, out dungeonTreeId, out stageId, out stageSetting);
        }

        private bool TryGetNextStage(bool enterableOnly, out string dungeonTreeId, out string stageId, out StageSetting stageSetting)
        {
            stageId = null;
            stageSetting = null;
            if (!TryGetCurrentStageInfo(out dungeonTreeId, out var currentStageId, out _))
                return false;

            var library = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
            if (library == null)
                return false;

            foreach (var dataObject in library.GetAllRuntimeDataObjectsByType(typeof(DungeonTree)))
            {
                var tree = dataObject as DungeonTree;
                if (tree == null || (tree.guid != dungeonTreeId && tree.initialGuid != dungeonTreeId))
                    continue;

                var current = tree.GetStageNode(currentStageId);
                if (current == null)
                    return false;

                StageNode next = null;
                foreach (var node in tree.stageNodes)
                {
                    if (node.StageNumber <= current.StageNumber || (enterableOnly && !node.IsEnterable))
                        continue;
                    if (next == null || node.StageNumber < next.StageNumber)
                        next = node;
                }

                if (next == null)
                    return false;
                stageId = next.stageID;
                stageSetting = next.stageSetting;
                return stageSetting != null;
            }
            return false;
        }
        #endregion

        #region BGM
        protected virtual void InitializeBGMModes()
        {
            _bgmClips[BGMType.Normal] = BGMClip;
            _bgmClips[BGMType.Boss] = BossBGMClip;
            _bgmClips[BGMType.GoldFish] = goldFishBGMClip;
            _bgmTimes.Clear();
            _currentBGMType = BGMType.Normal;
        }

        /// <summary>
        /// Turning a mode on plays its clip; turning the playing mode off goes back to the normal
        /// BGM. Unless fromStart, a clip resumes where it was left.
        /// </summary>
        public virtual void SetBGM(BGMType type, bool isOn = true, bool isFromStart = true)
        {
            if (!isOn)
            {
                if (type != _currentBGMType)
                    return;
                type = BGMType.Normal;
            }

            if (_bgmSource != null)
            {
                _bgmTimes[_currentBGMType] = _bgmSource.time;
                MMSoundManager.Instance.FreeSound(_bgmSource);
                _bgmSource = null;
            }

            _currentBGMType = type;
            if (!_bgmClips.TryGetValue(type, out var clip) || clip == null)
                return;

            float playbackTime = !isFromStart && _bgmTimes.TryGetValue(type, out var time) ? time : 0f;
            _bgmSource = MMSoundManager.Instance.PlaySound(clip, MMSoundManager.MMSoundManagerTracks.Music, transform.position,
                true, 1f, Constant.Dungeon.BGM_ID, playbackTime: playbackTime);
        }
        #endregion

        #region States
        protected virtual void ProcessDungeonState()
        {
            if (_stateMachine == null) return;
            switch (_stateMachine.CurrentState)
            {
                case DungeonState.DungeonIdle: CaseDungeonIdle(); break;
                case DungeonState.DungeonStart: CaseDungeonStart(); break;
                case DungeonState.DungeonWaveDelayBeforeStart: CaseDungeonWaveDelayBeforeStart(); break;
                case DungeonState.DungeonWaveStart: CaseDungeonWaveStart(); break;
                case DungeonState.DungeonSequenceDelayBeforeStart: CaseDungeonSequenceDelayBeforeStart(); break;
                case DungeonState.DungeonSequenceStart: CaseDungeonSequenceStart(); break;
                case DungeonState.DungeonSpawn: CaseDungeonSpawn(); break;
                case DungeonState.DungeonSpawnDelayBetweenSpawn: CaseDungeonSpawnDelayBetweenSpawn(); break;
                case DungeonState.DungeonStop: CaseDungeonStop(); break;
                case DungeonState.DungeonWaitRevive: CaseDungeonWaitRevive(); break;
                case DungeonState.DungeonFail: CaseDungeonFail(); break;
                case DungeonState.DungeonClear: CaseDungeonClear(); break;
            }
        }

        protected virtual void UpdateDungeonTimeLapse(float deltaTime)
        {
            if (_isPaused || !_isPlaying) return;
            DungeonTimeLapse.Value += deltaTime;
        }

        protected virtual void CaseDungeonIdle() { }

        protected virtual void CaseDungeonStart()
        {
            ResetDungeon();
            dungeonStarted = Singleton<Dradaria.Network.NetworkService>.Instance.NowUnixSecond;
            dungeonEnded = -1;

            OnDungeonStartFeedback?.PlayFeedbacks();
            OnDungeonStart.OnNext(Unit.Default);
            SetBGM(BGMType.Normal);

            if (currentWave != null && currentWave.startDelay > 0)
            {
                _delayBeforeWaveCounter = currentWave.startDelay;
                _stateMachine.ChangeState(DungeonState.DungeonWaveDelayBeforeStart);
            }
            else
            {
                _stateMachine.ChangeState(DungeonState.DungeonWaveStart);
            }
        }

        protected virtual void CaseDungeonWaveDelayBeforeStart()
        {
            if (_isPaused) return;
            _delayBeforeWaveCounter -= Time.deltaTime;
            if (_delayBeforeWaveCounter <= 0f)
                _stateMachine.ChangeState(DungeonState.DungeonWaveStart);
        }

        protected virtual void CaseDungeonWaveStart()
        {
            if (currentWave == null)
            {
                StopDungeon();
                return;
            }

            currentWaveIdxList.Add(currentWaveIdx);
            CheckWaveAnnounce();
            OnDungeonWaveStart.OnNext(Unit.Default);
            _stateMachine.ChangeState(DungeonState.DungeonSequenceDelayBeforeStart);
        }

        protected virtual void CaseDungeonSequenceDelayBeforeStart() { }
        protected virtual void CaseDungeonSequenceStart() { }
        protected virtual void CaseDungeonSpawn() { }
        protected virtual void CaseDungeonSpawnDelayBetweenSpawn() { }
        protected virtual void CaseDungeonWaitRevive() { }

        protected virtual void CaseDungeonStop()
        {
            dungeonEnded = Singleton<Dradaria.Network.NetworkService>.Instance.NowUnixSecond;
            OnDungeonEndFeedback?.PlayFeedbacks();

            var hero = HeroManager.HasInstance ? HeroManager.Instance.Hero : null;
            if (hero != null && hero.CharacterHealth.CurrentHealth > 0)
                _stateMachine.ChangeState(DungeonState.DungeonClear);
            else
                _stateMachine.ChangeState(DungeonState.DungeonFail);
        }

        protected virtual void CaseDungeonClear()
        {
            DungeonClearTimeLapse.Value = DungeonTimeLapse.Value;
            OnDungeonClear.OnNext(Unit.Default);
            _stateMachine.ChangeState(DungeonState.DungeonIdle);
            StartCoroutine(DungeonEndRoutine(true));
        }

        protected virtual void CaseDungeonFail()
        {
            OnDungeonFail.OnNext(Unit.Default);
            _stateMachine.ChangeState(DungeonState.DungeonIdle);
            StartCoroutine(DungeonEndRoutine(false));
        }
        #endregion

        #region Waves
        protected virtual void ResetDungeon()
        {
            currentWaveIdx = 0;
            currentWaveIdxList.Clear();
            currentWave = _stageSetting != null && _stageSetting.waves.Count > 0 ? _stageSetting.waves[0] : null;
        }

        protected virtual void SelectNextWave()
        {
            if (currentWave == null || _stageSetting == null)
                return;

            currentWaveIdx = currentWave.nextWaveIdx < 0 ? currentWaveIdx + 1 : currentWave.nextWaveIdx;
            currentWave = currentWaveIdx < _stageSetting.waves.Count ? _stageSetting.waves[currentWaveIdx] : null;
        }

        protected virtual void CheckWaveAnnounce()
        {
            if (_stageSetting == null) return;
            if (_stageSetting.GetMostWaveStage() == currentWaveIdx + 1)
                DungeonWaveAnnounceEvent.Trigger(DungeonAnnounceType.MostWave);
            if (_stageSetting.GetIsBossStage() == currentWaveIdx + 1)
                DungeonWaveAnnounceEvent.Trigger(DungeonAnnounceType.Boss);
        }
        #endregion

        #region End
        protected virtual IEnumerator DungeonEndRoutine(bool isDungeonCleared)
        {
            if (OnDungeonClearFeedback)
                yield return new WaitForSecondsRealtime(OnDungeonClearFeedback.TotalDuration);

            yield return DungeonEndProcessAsync(isDungeonCleared).ToCoroutine();
        }

        protected virtual UniTask DungeonEndProcessAsync(bool isClear)
        {
            return UniTask.CompletedTask;
        }

        protected virtual void OnHeroEvent(HeroEventTypes type, HeroActor hero)
        {
            switch (type)
            {
                case HeroEventTypes.HeroReady:
                    PlayDungeon();
                    break;
                case HeroEventTypes.HeroDeath:
                    StopDungeon();
                    break;
            }
        }
        #endregion
    }
}
