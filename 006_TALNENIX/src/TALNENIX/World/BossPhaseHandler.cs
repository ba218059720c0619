/*
 * Plays a boss's Timeline animations according to how much health it has left. A caller passes
 * health through RequestBossPattern, and the health percentage selects a phase from the serialized
 * list. The handler then plays that phase's intro once, then attack patterns followed by rest
 * idles, and finally the outro before releasing the enemy presenter. Each timeline runs on the
 * shared PlayableDirector and is awaited until it stops playing. _isPlayingPattern blocks
 * overlapping plays, and a cancellation token lets Interrupt abort the wait. Requests are ignored
 * until Initialization has run.
 */
using TALNENIX.Model;
using Cysharp.Threading.Tasks;
using R3;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using StateType = TALNENIX.Model.BossStateType;
using System.Collections.Generic;

namespace TALNENIX.World
{
    
    public class BossPhaseHandler : MonoBehaviour
    {
        private StateType _currentState = StateType.None;
        
        // Intro -> Pattern -> Outro
        [SerializeField]
        private List<BossPhase> phases;
        private BossActor _bossActor;
        private BaseEnemyPresenter _enemyPresenter;
        
        public PlayableDirector director;
        private BossPattern _currentPattern;
        
        private Camera _mainCam;
        private HeroCloseChecker _heroCloseChecker;
        /// <summary>
        /// Highest phase index entered so far. It is -1 after Initialization, so the first request
        /// always counts as a phase change.
        /// </summary>
        private int _prevPhaseIdx;
        
        private bool _introPlayed;
        private bool _outroPlayed;
        /// <summary>
        /// True while a timeline is being awaited. New plays are dropped until it clears, either
        /// when the timeline stops or through Interrupt.
        /// </summary>
        private bool _isPlayingPattern;
        
        private CancellationTokenSource _cancellationTokenSource;
        
        private bool _initialized;
        
        private Subject<BossPhase> _onPhaseChanged = new();
        public Subject<BossPhase> OnPhaseChanged => _onPhaseChanged;
        
        public bool Initialized => _initialized;
        
        [SerializeField]
        private List<BossAnimComponent> _animComponents = new();
        public List<BossAnimComponent> AnimComponents => _animComponents;
        
        public List<BossPhase> Phases => phases;

        public void Initialization(BossActor bossActor, BaseEnemyPresenter enemyPresenter)
        {
            _bossActor = bossActor;
            _enemyPresenter = enemyPresenter;
            if (_mainCam == null || !_mainCam.isActiveAndEnabled)
            {
                _mainCam = Camera.main;
            }

            if (_heroCloseChecker == null)
            {
                _heroCloseChecker = GetComponent<HeroCloseChecker>();
            }

            // Inactive children are included, because components such as hit colliders deactivate
            // their own GameObject and would otherwise be missed.
            _animComponents = _bossActor.gameObject.GetComponentsInChildren<BossAnimComponent>(true).ToList();
            foreach (var component in _animComponents)
            {
                component.SetOwner(_bossActor);
                component.Initialization();
            }
            
            _introPlayed = false;
            _outroPlayed = false;
            _isPlayingPattern = false;
            _currentPattern = null;
            _prevPhaseIdx = -1;
            _initialized = true;

            // A leftover token source means a timeline from an earlier run may still be awaited,
            // so it is stopped before new requests arrive.
            if (_cancellationTokenSource != null)
            {
                Interrupt();
            }
        }
        
        public void RequestBossPattern(RequestBossPattern request)
        {
            if (!_initialized) return;
            
            _currentState = StateType.None;
            if (TryGetBossPhase(request, out var phase))
            {
                // The intro runs first in each phase while the boss lives, because
                // SwitchBossPhaseIdx clears _introPlayed when moving to a higher phase.
                if (!_introPlayed && request.Health > 0)
                {
                    Interrupt();
                    _currentState = StateType.Intro;
                }
                else if (request.Health <= 0 && !_outroPlayed)
                {
                    Interrupt();
                    _currentState = StateType.Outro;
                }
                else
                {
                    _currentState = StateType.Pattern;
                }
            }
            
            // An interrupting request stops the current timeline even when the state is Pattern,
            // unless the outro has started.
            if (request.CanInterrupt && !_outroPlayed)
            {
                Interrupt();
            }
            
            // A forced pattern bypasses the attack tables and rest idles. PlayPatternAnim drops it
            // if a timeline is still playing, so it takes effect at once only when the request
            // also interrupts.
            if (request.ForcePattern != null && _currentState == StateType.Pattern)
            {
                PlayPatternAnim(request.ForcePattern.action.anim).ToCoroutine();
                return;
            }
            
            ProcessState(_currentState, phase);
        }
        
        private void Interrupt() {
            // Cancelling makes the pending WaitWhile in PlayPatternAnim throw. That also ends any
            // OnPattern loop or OnOutro awaiting it, so Release is skipped if the outro is cut
            // short.
            if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)  {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }
            
            // The flag must be cleared here, because a cancelled play never reaches its own reset
            // line.
            director.Stop();
            _isPlayingPattern = false;
        }
        
        private void ProcessState(StateType state, BossPhase bossPhase)
        {
            switch (state)
            {
                case StateType.Intro:
                    OnIntro(bossPhase).ToCoroutine();
                    break;
                case StateType.Pattern:
                    OnPattern(bossPhase).ToCoroutine();
                    break;
                case StateType.Outro:
                    OnOutro(bossPhase).ToCoroutine();
                    break;
            }
        }
        
        private bool TryGetBossPhase(RequestBossPattern request, out BossPhase bossPhase)
        {
            var idx = GetPhaseIdx(request);
            if (idx < phases.Count)
            {
                bossPhase = phases[idx];
                // Only moves to a higher index count. Healing back into an earlier phase returns
                // that phase for playback, but it keeps the later index, does not replay the intro
                // and raises no OnPhaseChanged.
                if (_prevPhaseIdx < idx)
                {
                    SwitchBossPhaseIdx(idx);
                }
                return true;
            }
            
            bossPhase = null;
            return false;
        }
        
        private void SwitchBossPhaseIdx(int idx)
        {
            _prevPhaseIdx = idx;
            _introPlayed = false;
            _onPhaseChanged.OnNext(phases[idx]);
        }
        
        private int GetPhaseIdx(RequestBossPattern request)
        {
            // InverseLerp clamps to 0..1, so the value is a percentage from 0 to 100; a MaxHealth
            // of 0 gives 0. Example: Health 50 of MaxHealth 200 gives 25. That picks the first
            // listed phase whose inclusive range, x as lower and y as upper bound, contains 25.
            var health = Mathf.InverseLerp(0, request.MaxHealth, request.Health) * 100f;
            for (var i = 0; i < phases.Count; i++)
            {
                var phase = phases[i];
                if (phase.health.x <= health && health <= phase.health.y)
                {
                    return i;
                }
            }

            return 0;
        }
        
         private bool TryGetBossPattern(BossPhase bossPhase, out BossPattern pattern)
        {
            var isHeroClose = CheckHeroIsClose();
            
            if (bossPhase)
            {
                // A chained action takes priority over the tables, so its next pattern plays
                // regardless of hero distance.
                if (_currentPattern != null && _currentPattern.action.hasNextAction)
                {
                    pattern = _currentPattern.action.nextPattern;
                }
                else
                {
                    BossAttackTable attackTable = isHeroClose ? bossPhase.closeAttackTable : bossPhase.rangeAttackTable;
                    if (attackTable == null)
                    {
                        attackTable = bossPhase.rangeAttackTable;
                    }
                    pattern = attackTable.GetPattern();
                }

                return pattern != null;
            }

            pattern = null;
            return false;
        }
         
         private bool CheckHeroIsClose()
         {
             return _heroCloseChecker &&
                    _heroCloseChecker.enabled &&
                    _heroCloseChecker.IsHeroClose();
         }
        
        private async UniTask PlayPatternAnim(TimelineAsset anim)
        {
            if (_isPlayingPattern)
            {
                return;
            }
            
            _isPlayingPattern = true;
            director.Stop();
            director.playableAsset = anim;
            director.Play();
            
            // A new token source is created for every play and kept in the shared field, so
            // Interrupt cancels only the most recent wait.
            _cancellationTokenSource = new CancellationTokenSource();
            // Polled each Update. The wait ends once the director leaves the Playing state.
            await UniTask.WaitWhile(() => director.state == PlayState.Playing, PlayerLoopTiming.Update, _cancellationTokenSource.Token);
            _isPlayingPattern = false;
        }
        
        private async UniTask OnIntro(BossPhase bossPhase)
        {
            // Set before awaiting, so a request arriving during the intro already chooses Pattern
            // or Outro instead of another intro.
            _introPlayed = true;
            if (bossPhase.introAnim)
            {
                await PlayPatternAnim(bossPhase.introAnim);
            }
        }
        
        private async UniTask OnPattern(BossPhase bossPhase)
        {
            if (TryGetBossPattern(bossPhase, out var pattern))
            {
                _currentPattern = pattern;
                // Example: executeCount 3 and restCount 2 play the action timeline three times and
                // then the phase idle timeline twice. A count of zero skips its loop.
                for (var i = 0; i < pattern.executeCount; i++)
                {
                    await PlayPatternAnim(pattern.action.anim);
                }
                
                for (var i = 0; i < pattern.restCount; i++)
                {
                    // Pattern is done, so just play idle anims while restCount
                    await PlayPatternAnim(bossPhase.idleAnim);
                }
            }
        }
        
        private async UniTask OnOutro(BossPhase bossPhase)
        {
            // Set first, so later interrupting requests can no longer stop the outro and no
            // request starts it again.
            _outroPlayed = true;
            if (bossPhase.outroAnim)
            {
                await PlayPatternAnim(bossPhase.outroAnim);
            }
            
            // Release boss actor after play outro anim
            if (_enemyPresenter)
            {
                _enemyPresenter.Release();
            }
        }

        private void OnDisable()
        {
            Interrupt();
        }
    }
}
