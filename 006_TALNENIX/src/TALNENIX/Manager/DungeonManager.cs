using System.Collections;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.Scenes;
using TALNENIX.UI;
using TALNENIX.World;
using Welnoria.Techtree;
using Cysharp.Threading.Tasks;
using Dradaria;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using UnityEngine;
using UnityEngine.Playables;
using Welnoria;
using Random = UnityEngine.Random;

namespace TALNENIX.Manager
{
    /// <summary>
    /// Runs a dungeon: a state machine stepped every frame, the play clock, kill count, BGM and the
    /// stage's loot tables. The story dungeon takes its stage from the scene parameters; the
    /// infinity and adventure managers override the hooks.
    /// A wave runs its sequences one after another: each waits its StartDelay, then spawns its
    /// enemies one by one with DelayBetweenSpawn between them, RepeatCount times, and then goes to
    /// NextWaveSequenceIdx (or the next one in the list when it is -1). The wave ends when its
    /// clear condition holds, even if spawning is not finished; then the next wave starts, or the
    /// dungeon stops after the last one.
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

        protected int currentSequenceIdx;
        protected DungeonWaveSequence currentSequence;
        protected int _sequenceRepeatLeft;
        protected float _sequenceDelayCounter;
        protected float _spawnDelayCounter;
        protected List<EnemyData> _enemiesToSpawn = new List<EnemyData>();
        protected int _spawnIdx;

        // The running wave: when it started, what was requested, spawned and killed since then.
        protected float _waveStartTime;
        protected int _waveSpawnRequested;
        protected int _waveSpawned;
        protected int _waveKillCount;
        protected bool _waveMiniBossKilled;
        protected bool _waveBossKilled;
        protected bool _waveCustomCleared;
        protected GameObject _cutSceneObject;
        private PlayableDirector _cutSceneDirector;
        protected DungeonState _stateBeforeRevive;

        protected long dungeonStarted;
        protected long dungeonEnded;

        protected StageSetting _stageSetting;
        protected BGMType _currentBGMType = BGMType.Normal;
        protected AudioSource _bgmSource;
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
        public virtual int MaxWaves => _stageSetting != null ? _stageSetting.waves.Count : 0;
        /// <summary>
        /// The stage id ("chapter-stage") of the story stage being played.
        /// </summary>
        public string Chapter => SceneNavigator.HasInstance ? SceneNavigator.Instance.param.stageId : string.Empty;

        public virtual DungeonCacheType DungeonType => DungeonCacheType.DungeonNode;
        /// <summary>
        /// The stage's rate times the running wave's own difficulty.
        /// </summary>
        public virtual float DifficultyRate => dungeonDifficultyRate * (currentWave != null ? currentWave.difficulty : 1f);
        public float GetExpRewardRate => dungeonExpRewardRate;
        public virtual AudioClip BGMClip => bgmClip;
        public virtual AudioClip BossBGMClip => _stageSetting != null && _stageSetting.bossBGM != null ? _stageSetting.bossBGM : bgmClip;

        protected override void Awake()
        {
            base.Awake();
            OnDungeonClear.Subscribe(_ => _isPlaying = false);
            OnDungeonFail.Subscribe(_ => _isPlaying = false);
        }

        /// <summary>
        /// Scene objects start in any order: a hero already made ready before this Start is taken
        /// as if its HeroReady came now.
        /// </summary>
        protected virtual void Start()
        {
            Initialization();
            var hero = LevelManager.HasInstance ? HeroManager.Instance.Hero : null;
            if (hero != null && hero.isActiveAndEnabled)
                OnHeroEvent(HeroEventTypes.HeroReady, hero);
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
            DungeonClearEvent.Register(OnDungeonClearEvent);
            PickableResource.OnPicked += OnResourcePicked;
        }

        protected virtual void DungeonDestoryProcess()
        {
            HeroEvent.Unregister(OnHeroEvent);
            DungeonEnemyStatusEvent.Unregister(OnEnemyStatus);
            DungeonClearEvent.Unregister(OnDungeonClearEvent);
            PickableResource.OnPicked -= OnResourcePicked;
        }

        private void OnEnemyStatus(DungeonEnemyStatusTypes type, EventOriginType origin)
        {
            if (type == DungeonEnemyStatusTypes.EnemySpawned)
            {
                _waveSpawned++;
                return;
            }
            if (type != DungeonEnemyStatusTypes.EnemyKilled || origin == EventOriginType.Dungeon)
                return;
            KillCount++;
            _waveKillCount++;
            _waveMiniBossKilled |= origin == EventOriginType.MiniBoss;
            _waveBossKilled |= origin == EventOriginType.Boss;
        }

        /// <summary>
        /// A Clear raised by a scene feedback ends a CUSTOM wave.
        /// </summary>
        private void OnDungeonClearEvent(DungeonClearEventTypes type)
        {
            if (type == DungeonClearEventTypes.Clear && currentWave != null && currentWave.clearCondition == WaveClearConditionType.CUSTOM)
                _waveCustomCleared = true;
        }

        private void OnResourcePicked(TechtreeResources resource, int amount)
        {
            if (resource == null) return;
            _earnedDict.TryGetValue(resource.initialGuid, out var earned);
            _earnedDict[resource.initialGuid] = earned + amount;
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
        /// <summary>
        /// Does nothing while the dungeon already plays, so a hero made ready again (a swap) does
        /// not restart it.
        /// </summary>
        public virtual void PlayDungeon()
        {
            if (_isPlaying) return;
            _isPlaying = true;
            _isPaused = false;
            _stateMachine.ChangeState(DungeonState.DungeonStart);
        }

        public virtual void StopDungeon()
        {
            _stateMachine.ChangeState(DungeonState.DungeonStop);
        }

        /// <summary>
        /// Leaves DungeonWaitRevive: the run resumes where the hero died, and there is no second
        /// revive.
        /// </summary>
        protected virtual void ReviveDungeon()
        {
            if (CurrentDungeonState != DungeonState.DungeonWaitRevive) return;
            _canRevive = false;
            Resume();
            _stateMachine.ChangeState(_stateBeforeRevive);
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

            var tree = FindDungeonTree(dungeonTreeId);
            var current = tree?.GetStageNode(currentStageId);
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

        /// <summary>
        /// The runtime chapter of the given chapter asset (its initial guid), as DungeonTree.CheckCanPlayChapter looks it up.
        /// </summary>
        protected DungeonTree FindDungeonTree(string dungeonTreeId)
        {
            var library = MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.GetDataLibrary(TALNENIXDataType.TALNENIX);
            if (library == null || string.IsNullOrEmpty(dungeonTreeId))
                return null;
            return library.GetRuntimeDataObjectByInitialGuid(dungeonTreeId) as DungeonTree;
        }
        #endregion

        #region BGM
        protected virtual void InitializeBGMModes()
        {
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
            var clip = type == BGMType.Boss ? BossBGMClip : type == BGMType.GoldFish ? goldFishBGMClip : BGMClip;
            if (clip == null)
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
            BeginWave();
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
            _waveStartTime = DungeonTimeLapse.Value;
            _waveSpawnRequested = _waveSpawned = _waveKillCount = 0;
            _waveMiniBossKilled = _waveBossKilled = _waveCustomCleared = false;
            SelectSequence(0);

            CheckWaveAnnounce();
            if (currentWave.clearCondition == WaveClearConditionType.CUTSCENE)
                StartCutScene();
            OnDungeonWaveStart.OnNext(Unit.Default);
            _stateMachine.ChangeState(DungeonState.DungeonSequenceDelayBeforeStart);
        }

        /// <summary>
        /// Counts down the sequence's StartDelay. With no sequence left the wave stays here until
        /// its clear condition holds.
        /// </summary>
        protected virtual void CaseDungeonSequenceDelayBeforeStart()
        {
            if (_isPaused || CheckWaveClear() || currentSequence == null) return;
            _sequenceDelayCounter -= Time.deltaTime;
            if (_sequenceDelayCounter <= 0f)
                _stateMachine.ChangeState(DungeonState.DungeonSequenceStart);
        }

        /// <summary>
        /// Draws the sequence's enemies from its spawn table.
        /// </summary>
        protected virtual void CaseDungeonSequenceStart()
        {
            _enemiesToSpawn = currentSequence.dungeonSpawnTable != null
                ? currentSequence.dungeonSpawnTable.GetGuaranteedAndOptionalSpawns(currentSequence.EnemiesCount)
                : new List<EnemyData>();
            _spawnIdx = 0;
            _stateMachine.ChangeState(DungeonState.DungeonSpawn);
        }

        protected virtual void CaseDungeonSpawn()
        {
            if (_isPaused || CheckWaveClear()) return;

            if (_spawnIdx < _enemiesToSpawn.Count)
            {
                var enemy = _enemiesToSpawn[_spawnIdx];
                if (enemy != null && SpawnEnemy(enemy.initialGuid, GetSpawnPosition(currentSequence, _spawnIdx, _enemiesToSpawn.Count), 0f, false) != null)
                    _waveSpawnRequested++;
                _spawnIdx++;
            }

            if (_spawnIdx < _enemiesToSpawn.Count)
            {
                _spawnDelayCounter = currentSequence.DelayBetweenSpawn;
                _stateMachine.ChangeState(DungeonState.DungeonSpawnDelayBetweenSpawn);
                return;
            }

            // The sequence is done: repeat it, or go on to the next one.
            if (--_sequenceRepeatLeft > 0)
                _sequenceDelayCounter = currentSequence.StartDelay;
            else
                SelectSequence(currentSequence.NextWaveSequenceIdx < 0 ? currentSequenceIdx + 1 : currentSequence.NextWaveSequenceIdx);
            _stateMachine.ChangeState(DungeonState.DungeonSequenceDelayBeforeStart);
        }

        protected virtual void CaseDungeonSpawnDelayBetweenSpawn()
        {
            if (_isPaused || CheckWaveClear()) return;
            _spawnDelayCounter -= Time.deltaTime;
            if (_spawnDelayCounter <= 0f)
                _stateMachine.ChangeState(DungeonState.DungeonSpawn);
        }

        /// <summary>
        /// The run is paused until ReviveDungeon; a revive is used up once.
        /// </summary>
        protected virtual void CaseDungeonWaitRevive() { }

        protected virtual void CaseDungeonStop()
        {
            dungeonEnded = Singleton<Dradaria.Network.NetworkService>.Instance.NowUnixSecond;
            StopAllSpawn();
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
            OnDungeonClearFeedback?.PlayFeedbacks();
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

        /// <summary>
        /// Starts currentWave, after its startDelay when it has one.
        /// </summary>
        protected void BeginWave()
        {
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

        /// <summary>
        /// An index outside the wave's list leaves no sequence: spawning is over.
        /// </summary>
        protected void SelectSequence(int idx)
        {
            currentSequenceIdx = idx;
            currentSequence = idx >= 0 && idx < currentWave.sequences.Count ? currentWave.sequences[idx] : null;
            if (currentSequence == null) return;
            _sequenceRepeatLeft = Mathf.Max(1, currentSequence.RepeatCount);
            _sequenceDelayCounter = currentSequence.StartDelay;
        }

        protected virtual bool IsWaveCleared()
        {
            switch (currentWave.clearCondition)
            {
                case WaveClearConditionType.KILL_THEM_ALL:
                    return currentSequence == null && _waveSpawned >= _waveSpawnRequested
                        && (!EnemyManager.HasInstance || EnemyManager.Instance.RemainEnemyInDungeon == 0);
                case WaveClearConditionType.KILL_ENEMY: return _waveKillCount >= currentWave.killAmount;
                case WaveClearConditionType.KILL_MINI_BOSS: return _waveMiniBossKilled;
                case WaveClearConditionType.KILL_BOSS: return _waveBossKilled;
                case WaveClearConditionType.WAIT: return DungeonTimeLapse.Value - _waveStartTime >= currentWave.waitAmount;
                case WaveClearConditionType.CUTSCENE:
                    return _cutSceneDirector == null || _cutSceneDirector.state != PlayState.Playing;
                default: return _waveCustomCleared;
            }
        }

        /// <summary>
        /// When the running wave is cleared, goes on to the next wave, or stops the dungeon after
        /// the last one.
        /// </summary>
        protected bool CheckWaveClear()
        {
            if (currentWave == null || !IsWaveCleared())
                return false;

            if (currentWave.clearCondition == WaveClearConditionType.CUTSCENE)
            {
                DungeonCutsceneCompletedEvent.Trigger();
                if (_cutSceneObject != null && !currentWave.notDestroyCutSceneObject)
                    Destroy(_cutSceneObject);
                _cutSceneObject = null;
                _cutSceneDirector = null;
            }

            SelectNextWave();
            if (currentWave == null)
                StopDungeon();
            else
                BeginWave();
            return true;
        }

        /// <summary>
        /// Shows the wave's cutscene object next to the hero.
        /// </summary>
        protected virtual void StartCutScene()
        {
            DungeonWaveAnnounceEvent.Trigger(DungeonAnnounceType.CutScene);
            DungeonCutsceneStartEvent.Trigger();
            if (currentWave.cutSceneObjectPrefab == null) return;
            var hero = HeroManager.HasInstance ? HeroManager.Instance.Hero : null;
            Vector2 origin = hero != null ? (Vector2)hero.transform.position : Vector2.zero;
            _cutSceneObject = Instantiate(currentWave.cutSceneObjectPrefab, origin + currentWave.cutScenePosition, Quaternion.Euler(currentWave.cutSceneRotation));
            _cutSceneDirector = _cutSceneObject.GetComponentInChildren<PlayableDirector>();
        }

        /// <summary>
        /// Where the index-th of count enemies of a sequence appears: around the spawn centre plus
        /// one of the sequence's origins (taken in turn), laid out by the sequence's type.
        /// </summary>
        protected virtual Vector2 GetSpawnPosition(DungeonWaveSequence sequence, int index, int count)
        {
            var origins = sequence.SpawnOrigins;
            var origin = origins != null && origins.Count > 0 ? origins[index % origins.Count] : null;
            Vector2 center = GetSpawnCenter() + (origin != null ? origin.position : Vector2.zero);
            float rotation = origin != null ? origin.rotation : 0f;
            float distance = sequence.DistanceFromCenter;

            switch (sequence.Type)
            {
                case DungeonSpawnOriginType.Circle:
                    // GlobalShift is the angle between two enemies (30 makes 12 places); without it
                    // the enemies share the circle evenly.
                    float step = sequence.GlobalShift > 0f ? sequence.GlobalShift : 360f / Mathf.Max(1, count);
                    return center + Direction(rotation + step * index) * distance;
                case DungeonSpawnOriginType.Line:
                    return center + Direction(rotation) * (distance + sequence.StepDistance * index);
                case DungeonSpawnOriginType.Square:
                    float t = 4f * index / Mathf.Max(1, count);
                    int side = Mathf.FloorToInt(t);
                    Vector2 from = Direction(225f + 90f * side) * (distance * Mathf.Sqrt(2f));
                    Vector2 to = Direction(315f + 90f * side) * (distance * Mathf.Sqrt(2f));
                    return center + Vector2.Lerp(from, to, t - side);
                case DungeonSpawnOriginType.Scatter:
                    return center + Random.insideUnitCircle * distance;
                default:
                    return center + Direction(rotation) * distance + Random.insideUnitCircle * sequence.StepDistance;
            }
        }

        static Vector2 Direction(float degrees)
        {
            float radians = degrees * Mathf.Deg2Rad;
            return new Vector2(Mathf.Cos(radians), Mathf.Sin(radians));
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

        /// <summary>
        /// The story stage: a clear marks the stage cleared and gives its reward, then the result
        /// popup opens.
        /// </summary>
        protected virtual UniTask DungeonEndProcessAsync(bool isClear)
        {
            if (isClear)
                RecordStageClear();
            PopupManager.OpenPopup(PopupType.StageResultPopup, popup => (popup as StageResultPopup)?.UpdateResult(isClear));
            return UniTask.CompletedTask;
        }

        /// <summary>
        /// Marks the current stage cleared, unlocks its reward achievement and the stages its
        /// reward names.
        /// </summary>
        protected virtual void RecordStageClear()
        {
            if (!TryGetCurrentStageInfo(out var dungeonTreeId, out var stageId, out _))
                return;
            var node = FindDungeonTree(dungeonTreeId)?.GetStageNode(stageId);
            if (node == null)
                return;

            node.cleared = true;
            var reward = node.rewardSetting;
            if (reward == null)
                return;

            var achievement = reward.Achievement;
            if (achievement != null && achievement.CurrentScore < achievement.MaxScore)
                achievement.SetUnlocked();
            foreach (var target in reward.UnlockStageTargets)
            {
                if (target.dungeonTree != null)
                    target.RuntimeDungeonTree?.UnlockStageNode(target.stageNodeId);
            }
        }

        /// <summary>
        /// Ready plays the stage. Death waits for a revive where the dungeon allows one, and
        /// otherwise stops the dungeon, which then fails since the hero has no health. Without a
        /// stage (a manager made by a caller outside the dungeon scenes) nothing is played.
        /// </summary>
        protected virtual void OnHeroEvent(HeroEventTypes type, HeroActor hero)
        {
            switch (type)
            {
                case HeroEventTypes.HeroReady:
                    if (_stageSetting != null)
                        PlayDungeon();
                    break;
                case HeroEventTypes.HeroDeath:
                    if (!_isPlaying)
                        break;
                    if (CanRevive)
                    {
                        _stateBeforeRevive = CurrentDungeonState;
                        Pause();
                        _stateMachine.ChangeState(DungeonState.DungeonWaitRevive);
                    }
                    else
                    {
                        StopDungeon();
                    }
                    break;
                case HeroEventTypes.Reborn:
                    ReviveDungeon();
                    break;
            }
        }
        #endregion
    }
}
