/*
 * Runs an adventure-mode dungeon for the map node currently selected in AdventureModeMapManager,
 * on top of the shared DungeonManager flow. Initialization reads that node's stage and derives
 * difficulty, experience rate and clear reward from the node type, map progress and the clear
 * count in dungeonClearCounter. The state machine then moves from start through the stage's waves
 * to stop, where the hero's remaining health decides between the clear and fail states. Both end
 * states record the outcome and start the end routine, and hero events start or stop the run.
 */
using Cysharp.Threading.Tasks;
using TALNENIX.Common;
using TALNENIX.Model;
using TALNENIX.UI;
using TALNENIX.World;
using Welnoria.Techtree;
using Dradaria;
using MoreMountains.Feedbacks;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using Plugins.Analytics;
using UnityEngine;

namespace TALNENIX.Manager
{
    public class AdventureModeDungeonManager : DungeonManager
    {
        /// <summary>
        /// Base rewards per node type, scaled in CalculateStageClearReward by the same-stage clear
        /// count.
        /// </summary>
        public int normalNodeBaseReward = 1;
        public int eliteNodeBaseReward = 2;

        /// <summary>
        /// Its CurrentScore drives both the difficulty bonus and the reward bonus, one step per 5
        /// clears.
        /// </summary>
        public AchievementData dungeonClearCounter;

        protected TechtreeResources _stageRewardResource;
        protected int _stageClearReward;
        protected AdventureModeStage _adventureModeStage;
        public override DungeonCacheType DungeonType => DungeonCacheType.Adventure;
        /// <summary>
        /// Reports 0 when no stage has been loaded yet.
        /// </summary>
        public override int MaxWaves => _adventureModeStage != null ? _adventureModeStage.waves.Count : 0;

        /// <summary>
        /// The _initialized guard makes repeat calls no-ops. The calculations below read the
        /// selected node, so _adventureModeStage and the node must be set before they run.
        /// </summary>
        protected override void Initialization()
        {
            if (_initialized)
                return;
            _adventureModeStage = AdventureModeMapManager.selectedNode.mapNodeData.modeStage;
            _stateMachine = new MMStateMachine<DungeonState>(gameObject, false);
            _stateMachine.ChangeState(DungeonState.DungeonIdle);

            // Clears TechtreeResources runtime objects from the hero inventory so earlier runs'
            // resources are not carried in.
            heroInventory.RemoveAllRuntimeDataObjectsByType(typeof(TechtreeResources), true);

            bgmClip = _adventureModeStage.stageBGM;

            CalculateDungeonDifficulty();
            CalculateDungeonExpRewardRate();
            CalculateStageClearReward();

            MMSingleton<DungeonFloorLoader>.Instance.SetFloorSprite(_adventureModeStage.stageFloorSprite);

            RegisterEvents();
            // 중간에 멈추면 부활 없음
            _canRevive = false;
            _initialized = true;
        }

        protected override void CheckWaveAnnounce()
        {
            // Stage values are 1-based wave numbers while currentWaveIdx is 0-based, hence the +1.
            if (_adventureModeStage.GetMostWaveStage() == currentWaveIdx + 1)
            {
                DungeonWaveAnnounceEvent.Trigger(DungeonAnnounceType.MostWave);
            }

            if (_adventureModeStage.GetIsBossStage() == currentWaveIdx + 1)
            {
                DungeonWaveAnnounceEvent.Trigger(DungeonAnnounceType.Boss);
            }
        }

        protected override void CalculateDungeonDifficulty()
        {
            float difficultyAddtionPerStage = 0.1f;
            float I = AdventureModeMapManager.currentMap.ProgressToEnd(AdventureModeMapManager.selectedNode.id); // 한 줄 기준 0~1

            var node = AdventureModeMapManager.selectedNode.mapNodeData;

            // Eases in along a quarter cosine: I=0 gives 0, I=0.5 gives about 0.293, I=1 gives 1.
            float difficultyFromProgress = 1f - Mathf.Cos(I * Mathf.PI * 0.5f); // 전체 진행도에 따른 난이도 상승
            float difficultyFromSameNodeCount = Mathf.Floor(dungeonClearCounter.CurrentScore / 5f) * difficultyAddtionPerStage; // 같은 스테이지 5회 클리어마다 10%씩 추가 난이도 상승
            // The cap of 25 is reached at 1250 clears.
            difficultyFromSameNodeCount = Mathf.Min(difficultyFromSameNodeCount, 25);
            // Example with weight 1, I=0.5, score 12 (bonus floor(2.4)*0.1=0.2): normal is
            // 0.6+0.493=1.093, elite is (0.8+0.493)*1.2, about 1.552.
            if (node.type == AdventureModeMapType.Elite)
                dungeonDifficultyRate = (0.8f + (difficultyFromProgress + difficultyFromSameNodeCount) * node.difficultyBonusWeight) * 1.2f;
            else
                dungeonDifficultyRate = 0.60f + (difficultyFromProgress + difficultyFromSameNodeCount) * node.difficultyBonusWeight;
        }

        protected override void CalculateDungeonExpRewardRate()
        {
            if (AdventureModeMapManager.selectedNode.mapNodeData.type == AdventureModeMapType.Elite)
            {
                dungeonExpRewardRate = 1f;
            }
            else
            {
                dungeonExpRewardRate = 0.8f;
            }
        }

        protected virtual void CalculateStageClearReward()
        {
            var node = AdventureModeMapManager.selectedNode.mapNodeData;
            float rewardAddtionPerStage = 2.45f;
            float rewardFromSameStageCount = Mathf.Floor(dungeonClearCounter.CurrentScore / 5f) * rewardAddtionPerStage; // 같은 스테이지 5회 클리어마다 245%씩 추가 보상

            // Capped at 250 steps, 612.5, reached at 1250 clears.
            rewardFromSameStageCount = Mathf.Min(rewardFromSameStageCount, 250 * rewardAddtionPerStage);

            switch (node.type)
            {
                case AdventureModeMapType.Elite:
                    _stageClearReward = eliteNodeBaseReward;
                    break;
                case AdventureModeMapType.Normal:
                    _stageClearReward = normalNodeBaseReward;
                    break;
                case AdventureModeMapType.Boss:
                    _stageClearReward = 0; // 보상 없음
                    break;
            }

            // Example with score 12: bonus 2*2.45=4.9, so normal gives round(1*5.9)=6 and elite
            // round(2*5.9)=12. Boss stays 0 whatever the bonus.
            _stageClearReward = Mathf.RoundToInt(_stageClearReward * (1 + rewardFromSameStageCount));
        }

        protected override void ResetDungeon()
        {
            currentWaveIdx = 0;
            currentWaveIdxList.Clear();
            currentWave = _adventureModeStage.waves[currentWaveIdx];
        }

        protected override void CaseDungeonStart()
        {
            // Without a loaded stage the start is skipped and the state machine stays where it is.
            if (_adventureModeStage == null)
                return;

            MMSingleton<AnalyticsPlugin>.Instance.PlayStart("play_start");

            currentWaveIdx = 0;
            currentWave = _adventureModeStage.waves[currentWaveIdx];

            dungeonStarted = Singleton<Dradaria.Network.NetworkService>.Instance.NowUnixSecond;
            // -1 marks the run as not yet ended. CaseDungeonStop overwrites it with the network
            // time.
            dungeonEnded = -1;

            OnDungeonStartFeedback?.PlayFeedbacks();

            OnDungeonStart.OnNext(R3.Unit.Default);
            MMSingleton<InstanceEnhanceManager>.Instance.ShowInstanceEnhanceIcon();

            // A positive startDelay routes through the delay state first, with the counter seeded
            // from the wave.
            if (currentWave.startDelay > 0)
            {
                _delayBeforeWaveCounter = currentWave.startDelay;
                _stateMachine.ChangeState(DungeonState.DungeonWaveDelayBeforeStart);
            }
            else
            {
                _stateMachine.ChangeState(DungeonState.DungeonWaveStart);
            }
        }

        protected override void SelectNextWave()
        {
            if (currentWave == null)
                return;

            // A negative nextWaveIdx means move to the following wave, and any other value jumps
            // to that index.
            if (currentWave.nextWaveIdx < 0)
                currentWaveIdx++;
            else
                currentWaveIdx = currentWave.nextWaveIdx;

            // Past the last wave currentWave becomes null. Example: 3 waves, index 2 with
            // nextWaveIdx -1 gives 3, so null.
            if(currentWaveIdx >= _adventureModeStage.waves.Count)
            {
                currentWave = null;
                return;
            }

            currentWave = _adventureModeStage.waves[currentWaveIdx];
        }

        protected override void CaseDungeonStop()
        {
            dungeonEnded = Singleton<Dradaria.Network.NetworkService>.Instance.NowUnixSecond;

            OnDungeonEndFeedback?.PlayFeedbacks();

            // A hero with health left counts as a clear, and zero or less counts as a fail.
            if (MMSingleton<HeroManager>.Instance.Hero.CharacterHealth.CurrentHealth > 0)
            {
                _stateMachine.ChangeState(DungeonState.DungeonClear);
            }
            else
            {
                _stateMachine.ChangeState(DungeonState.DungeonFail);
            }
        }

        protected override void CaseDungeonClear()
        {
            OnDungeonClear.OnNext(R3.Unit.Default);

            // Returns to idle before the end routine runs, so this state case is not entered
            // again.
            _stateMachine.ChangeState(DungeonState.DungeonIdle);

            // The help-popup flag is stored as 0 after a clear and as 1 after a fail.
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.SHOULD_OPEN_HELP_POPUP, 0);

            StartCoroutine(DungeonEndRoutine(true));
        }

        protected override void CaseDungeonFail()
        {
            OnDungeonFail.OnNext(R3.Unit.Default);

            _stateMachine.ChangeState(DungeonState.DungeonIdle);

            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.SHOULD_OPEN_HELP_POPUP, 1);

            StartCoroutine(DungeonEndRoutine(false));
        }

        protected override async UniTask DungeonEndProcessAsync(bool isClear)
        {
            // Waits one FixedUpdate frame before clearing _earnedDict.
            await UniTask.DelayFrame(1, PlayerLoopTiming.FixedUpdate);

            _earnedDict.Clear();
        }

        protected virtual void ShowClearPopup(bool isLastNode)
        {
            // The last node opens the whole-mode clear popup, and any other node opens the stage
            // clear popup.
            if (isLastNode)
            {
                PopupManager.OpenPopup(PopupType.AdventureModeClearPopup);
            }
            else
            {
                PopupManager.OpenPopup(PopupType.AdventureModeStageClearPopup);
            }
        }

        protected override void OnHeroEvent(HeroEventTypes type, HeroActor hero)
        {
            switch (type)
            {
                // HeroReady starts play and HeroDeath stops it, which leads into CaseDungeonStop.
                case HeroEventTypes.HeroReady:
                    PlayDungeon();
                    break;
                case HeroEventTypes.HeroDeath:
                    StopDungeon();
                    break;
            }
        }
    }
}
