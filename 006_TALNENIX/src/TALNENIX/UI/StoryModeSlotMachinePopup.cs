/*
 * Runs a slot machine during a dungeon run and grants buffs or drops when it closes. A spin moves
 * through SpinProcessState: a start coroutine starts the reels one after another, then an
 * auto-stop or a button press requests a stop. At stop time the outcome is rolled, each reel is
 * told where to land, and a waiting coroutine returns the machine to Idle and shows the result
 * button. Coroutine handle fields double as busy flags that other coroutines poll every frame.
 * Rewards are granted only in Close, taken from the results list, which is then cleared.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using TALNENIX.Manager;
using TALNENIX.Model;


namespace TALNENIX.UI
{
    /// <summary>
    /// 스토리 모드 슬롯 머신 팝업.
    /// </summary>
    public class StoryModeSlotMachinePopup : BasePopup
    {
        [SerializeField] private PlayableDirector _playableDirector;
        /// <summary>
        /// ResetTimeline turns off the first active effect in this list before a new spin.
        /// </summary>
        [SerializeField] private GameObject[] resultEffects;
        /// <summary>
        /// Indexed by symbol index: a result picks the entry to buff or drop, so this array must
        /// cover every symbol index of reel 0.
        /// </summary>
        [SerializeField] private InstanceEnhanceData[] _instanceEnhanceDatas;
        [SerializeField] private StoryModeSlotMachineController[] slotMachineControllers;
        [SerializeField] private GameObject spinButton;
        [SerializeField] private GameObject resultButton;
        [SerializeField] private GameObject skipButton;
        [SerializeField] public PlayableAsset spinTimeline;
        [SerializeField] public PlayableAsset smallTimeline;
        [SerializeField] public PlayableAsset mediumTimeline;
        [SerializeField] public PlayableAsset bigTimeline;
        [SerializeField] private AudioClip spinSoundClip;
        /// <summary>
        /// Tier values: triple values go to a three-of-a-kind, double values go to the symbol of a
        /// pair, and single values go to the odd symbol of a pair or to each symbol when all three
        /// differ.
        /// </summary>
        [Tooltip("대박 버프 수치")] [SerializeField] private float tripleBuff;
        [Tooltip("중박 버프 수치")] [SerializeField] private float doubleBuff;
        [Tooltip("소박 버프 수치")] [SerializeField] private float singleBuff;
        [Tooltip("대박 드롭 개수")] [SerializeField] private int tripleAmount;
        [Tooltip("중박 드롭 개수")] [SerializeField] private int doubleAmount;
        [Tooltip("소박 드롭 개수")] [SerializeField] private int singleAmount;

        /// <summary>
        /// The last 0–99 roll from SetFinalResult. It selects the tier and is also passed to each
        /// reel's SetSnapTime.
        /// </summary>
        private int randomResult;
        private bool isSkip;
        /// <summary>
        /// A non-null handle means reels are still being started. Close, ResetTimeline,
        /// RequestStopSpin and the waiting coroutines all treat it as a busy flag.
        /// </summary>
        private Coroutine startAllControllersCoroutine;
        /// <summary>
        /// Holds the WaitForStopSpin coroutine, not StopAllControllers, so that only one waiting
        /// coroutine returns the machine to Idle.
        /// </summary>
        private Coroutine stopAllControllersCoroutine;
        private Coroutine autoStopCoroutine;
        private AudioSource currentSpinAudioSource;
        /// <summary>
        /// The symbol index for each reel in the current spin. It is empty until a stop rolls the
        /// outcome, and empty again after Close.
        /// </summary>
        private List<int> results = new List<int>();
        private SpinProcessState _spinState;

        /// <summary>
        /// Spin lifecycle: Idle, then Starting while reels are started, then Spinning, then
        /// Stopping once the outcome is rolled and reels are landing, and back to Idle when every
        /// reel is idle.
        /// </summary>
        private enum SpinProcessState
        {
            Idle,
            Starting,
            Spinning,
            Stopping
        }

        protected override void Awake()
        {
            base.Awake();
            // Accumulated buff values start at zero when the popup is created, because
            // GiveSlotBuff only ever adds to them.
            foreach (var instanceEnhanceData in _instanceEnhanceDatas)
            {
                instanceEnhanceData.Value = 0f;
            }
        }

        /// <summary>
        /// 팝업을 연다.
        /// </summary>
        public override void Open()
        {
            // Opening is refused unless a DungeonManager exists and reports IsPlaying.
            if (MMSingleton<DungeonManager>.Instance == null || !MMSingleton<DungeonManager>.Instance.IsPlaying)
                return;
            base.Open();
            resultButton.SetActive(false);
            spinButton.SetActive(true);
            skipButton.SetActive(false);
        }

        /// <summary>
        /// 팝업을 닫는다.
        /// </summary>
        public override void Close()
        {
            // Closing is refused while any reel still spins or the reels are still starting, so
            // rewards are never granted from a half-finished result.
            if (IsAnyControllerSpinning() || startAllControllersCoroutine != null)
                return;
            StopSpinSound();
            CancelAutoStopCoroutine();
            _spinState = SpinProcessState.Idle;
            // Rewards are granted here and results are cleared afterwards, so closing again, or
            // closing without a spin, grants nothing. An empty list matches neither triple nor
            // pair, and AllDifferentResults then loops over nothing.
            GiveResultBuff();
            results.Clear();
            ResetTimeline();
            base.Close();
        }

        /// <summary>
        /// 스핀 버튼 입력 처리.
        /// </summary>
        public void SpinButtonPerformed(InputAction.CallbackContext context)
        {
            // Input is ignored while the spin button is hidden. Otherwise a press starts a spin
            // when Idle and requests a normal stop in any other state.
            if (spinButton == null || !spinButton.activeInHierarchy)
                return;
            if (_spinState == SpinProcessState.Idle)
            {
                StartSpinInternal();
                return;
            }

            RequestStopSpin();
        }

        /// <summary>
        /// 스킵 버튼 입력 처리.
        /// </summary>
        public void SkipButtonPressed()
        {
            // Skip only applies while Starting or Spinning. It requests a stop that jumps the
            // result timeline ahead.
            if (_spinState == SpinProcessState.Idle || _spinState == SpinProcessState.Stopping)
                return;
            RequestStopSpin(true);
        }

        /// <summary>
        /// 실제 스핀을 시작.
        /// </summary>
        private void StartSpinInternal()
        {
            // A new spin is refused while any reel is still moving or the looping spin sound is
            // still playing.
            if (IsAnyControllerSpinning() || (currentSpinAudioSource != null && currentSpinAudioSource.isPlaying))
                return;
            _spinState = SpinProcessState.Starting;
            isSkip = false;
            spinButton.SetActive(false);
            skipButton.SetActive(true);
            // ResetTimeline must run before the start coroutine handle is set, because it returns
            // early while that handle is non-null.
            ResetTimeline();
            startAllControllersCoroutine = StartCoroutine(StartAllControllersCoroutine());

            StartAutoStopCoroutine();
        }

        /// <summary>
        /// 스핀을 정지 요청.
        /// </summary>
        private void RequestStopSpin(bool doSkip = false)
        {
            if (_spinState == SpinProcessState.Idle || _spinState == SpinProcessState.Stopping)
                return;
            _spinState = SpinProcessState.Stopping;
            isSkip = doSkip;
            CancelAutoStopCoroutine();
            skipButton.SetActive(false);
            // If reels are still being started, the stop is deferred until they are all running.
            // If reels are already spinning, the outcome is rolled, the result timeline is played
            // and the reels are stopped right away.
            if (startAllControllersCoroutine != null)
            {
                StartCoroutine(WaitForStartAndStop(doSkip));
            }
            else if (IsAnyControllerSpinning())
            {
                StopSpinSound();
                SetFinalResult();
                PlayTimeline(doSkip);
                StartCoroutine(StopAllControllers(doSkip));
                // StopAllControllers runs without a stored handle. Its completion is detected by
                // WaitForStopSpin polling the reels.
                if (stopAllControllersCoroutine == null)
                    stopAllControllersCoroutine = StartCoroutine(WaitForStopSpin());
            }
        }

        /// <summary>
        /// 컨트롤러가 스핀중 여부.
        /// </summary>
        private bool IsAnyControllerSpinning()
        {
            foreach (StoryModeSlotMachineController controller in slotMachineControllers)
            {
                // Any reel not in its Idle state counts, including reels that are still landing.
                // An empty reel array gives false.
                if (controller.CurrentState != StoryModeSlotMachineController.SlotState.Idle)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 모든 컨트롤러 스핀 시작 코루틴.
        /// </summary>
        private IEnumerator StartAllControllersCoroutine()
        {
            // Real-time waits ignore the time scale. For example, a 3 s spin timeline delays the
            // reels by 1.5 s, and three reels then start 0.2 s apart, 0.6 s in total.
            yield return new WaitForSecondsRealtime((float)(spinTimeline.duration / 2f));
            if (currentSpinAudioSource == null || !currentSpinAudioSource.isPlaying)
                currentSpinAudioSource = MMPersistentSingleton<MMSoundManager>.Instance.PlaySound(clip: spinSoundClip, track: MMSoundManager.MMSoundManagerTracks.Sfx, location: transform.position, loop: true);
            for (int i = 0; i < slotMachineControllers.Length; i++)
            {
                slotMachineControllers[i].StartSpin();
                yield return new WaitForSecondsRealtime(0.2f);
            }
            // Promotes to Spinning only if no stop request changed the state to Stopping in the
            // meantime.
            if (_spinState == SpinProcessState.Starting)
                _spinState = SpinProcessState.Spinning;
            // Cleared last, because WaitForStartAndStop, AutoStopAfterSpin and WaitForStopSpin
            // poll this handle to learn that starting has finished.
            startAllControllersCoroutine = null;
        }

        /// <summary>
        /// StartSpin이 완료된 후 StopSpin을 실행하는 코루틴.
        /// </summary>
        private IEnumerator WaitForStartAndStop(bool doSkip)
        {
            while (startAllControllersCoroutine != null)
            {
                yield return null;
            }
            // If no reel is moving once starting ends, nothing is rolled or stopped.
            if (IsAnyControllerSpinning() == false)
                yield break;
            // Follows the same steps as the direct path in RequestStopSpin; the spin sound is
            // stopped by StopAllControllers.
            _spinState = SpinProcessState.Stopping;
            SetFinalResult();
            PlayTimeline(doSkip);
            StartCoroutine(StopAllControllers(doSkip));
            if (stopAllControllersCoroutine == null)
                stopAllControllersCoroutine = StartCoroutine(WaitForStopSpin());
        }

        /// <summary>
        /// 모든 컨트롤러 스핀 정지.
        /// </summary>
        private IEnumerator StopAllControllers(bool isSkip = false)
        {
            StopSpinSound();
            for (int i = 0; i < slotMachineControllers.Length; i++)
            {
                // Each reel gets the roll and the skip flag for its landing timing. A reel is only
                // told to stop when results has an entry for it, and landings are staggered 0.2 s
                // apart.
                slotMachineControllers[i].SetSnapTime(randomResult, isSkip);
                if (i < results.Count)
                {
                    slotMachineControllers[i].StopSpin(results[i]);
                    yield return new WaitForSecondsRealtime(0.2f);
                }
            }
        }

        /// <summary>
        /// StopSpin 실행완료까지 대기.
        /// </summary>
        private IEnumerator WaitForStopSpin()
        {
            while (IsAnyControllerSpinning() || startAllControllersCoroutine != null)
            {
                yield return null;
            }
            // Reached only once every reel is idle and starting has finished. The result button
            // appears and the state returns to Idle, which lets Close proceed.
            StopSpinSound();
            resultButton.SetActive(true);
            skipButton.SetActive(false);
            stopAllControllersCoroutine = null;
            _spinState = SpinProcessState.Idle;
        }

        /// <summary>
        /// 자동 정지 코루틴 시작.
        /// </summary>
        private void StartAutoStopCoroutine()
        {
            CancelAutoStopCoroutine();
            autoStopCoroutine = StartCoroutine(AutoStopAfterSpin());
        }

        /// <summary>
        /// 자동 정지 코루틴 취소.
        /// </summary>
        private void CancelAutoStopCoroutine()
        {
            if (autoStopCoroutine == null)
                return;
            StopCoroutine(autoStopCoroutine);
            autoStopCoroutine = null;
        }

        /// <summary>
        /// 스핀이 지정된 시간만큼 동작 후 자동 정지.
        /// </summary>
        private IEnumerator AutoStopAfterSpin()
        {
            while (startAllControllersCoroutine != null)
            {
                yield return null;
            }
            // Exits if a manual stop already moved the state past Spinning while the reels were
            // starting.
            if (_spinState != SpinProcessState.Starting && _spinState != SpinProcessState.Spinning)
            {
                autoStopCoroutine = null;
                yield break;
            }
            while (!IsAnyControllerSpinning())
            {
                yield return null;
            }
            // The delay is the spin timeline length with a 0.5 s floor; for example, 3 s waits 3
            // s, and 0.2 s waits 0.5 s.
            float timer = Mathf.Max(0.5f, (float)spinTimeline.duration);
            yield return new WaitForSecondsRealtime(timer);
            if (_spinState != SpinProcessState.Spinning)
            {
                autoStopCoroutine = null;
                yield break;
            }
            // The auto-stop never skips; it makes the same request as pressing the spin button.
            RequestStopSpin();
            autoStopCoroutine = null;
        }

        /// <summary>
        /// 타임라인 초기화.
        /// </summary>
        private void ResetTimeline()
        {
            if (startAllControllersCoroutine != null)
                return;
            _playableDirector.Stop();
            foreach (GameObject effect in resultEffects)
            {
                // Only the first active effect found is turned off, and the loop stops there.
                if (effect.activeSelf)
                {
                    effect.SetActive(false);
                    break;
                }
            }
            // The spin timeline starts here, and the reels begin halfway through its length.
            _playableDirector.Play(spinTimeline);
        }

        /// <summary>
        /// 최종 결과.
        /// </summary>
        private void SetFinalResult()
        {
            // Range(0, 100) yields 0–99. Below 8 is a triple (8 in 100), 8–39 is a pair (32 in
            // 100), and 40–99 is all different (60 in 100). A fresh list replaces the old one.
            randomResult = UnityEngine.Random.Range(0, 100);
            results = new List<int>();
            if (randomResult < 8)
                SetTripleResult(results);
            else if (randomResult < 40)
                SetPairResult(results);
            else
                SetAllDifferentResult(results);
        }

        private void SetTripleResult(List<int> results)
        {
            // One symbol index, drawn from reel 0's symbol count, is repeated for every reel.
            int firstResult = UnityEngine.Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
            for (int i = 0; i < slotMachineControllers.Length; i++)
            {
                results.Add(firstResult);
            }
        }

        private void SetPairResult(List<int> results)
        {
            int firstResult = UnityEngine.Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
            int secondResult = UnityEngine.Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
            while (firstResult == secondResult) secondResult = UnityEngine.Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
            // The redraw loop above ends only once the two indexes differ, so reel 0 needs at
            // least two symbols. One random reel gets the second symbol; for example, with three
            // reels and position 1 the results are [a, b, a].
            int randomPosition = UnityEngine.Random.Range(0, slotMachineControllers.Length);
            for (int i = 0; i < slotMachineControllers.Length; i++)
            {
                if (i == randomPosition)
                    results.Add(secondResult);
                else
                    results.Add(firstResult);
            }
        }

        private void SetAllDifferentResult(List<int> results)
        {
            // Always produces exactly three distinct indexes, whatever the reel count. Each draw
            // repeats until it differs from the earlier ones, so reel 0 needs at least three
            // symbols.
            results.Add(UnityEngine.Random.Range(0, slotMachineControllers[0].slotSymbols.Count));
            int next = 0;
            do { next = UnityEngine.Random.Range(0, slotMachineControllers[0].slotSymbols.Count); } while (next == results[0]);
            results.Add(next);
            int last = 0;
            do { last = UnityEngine.Random.Range(0, slotMachineControllers[0].slotSymbols.Count); } while (last == results[0] || last == results[1]);
            results.Add(last);
        }

        private void PlayTimeline(bool isSkip = false)
        {
            _playableDirector.Stop();
            // Skip sets the director time to 3.5 s before the result timeline plays.
            if (isSkip)
                _playableDirector.time = 3.5f;
            // Triple is tested first because IsPairMatch is also true for three equal symbols. The
            // big, medium or small timeline is chosen by tier.
            if (IsTripleMatch(results))
                _playableDirector.Play(bigTimeline);
            else if (IsPairMatch(results))
                _playableDirector.Play(mediumTimeline);
            else
                _playableDirector.Play(smallTimeline);
        }

        private bool IsTripleMatch(List<int> results)
        {
            return results.Count == 3 && results[0] == results[1] && results[1] == results[2];
        }

        private bool IsPairMatch(List<int> results)
        {
            // Also true for a triple, and both checks require exactly three results.
            return results.Count == 3 && (results[0] == results[1] || results[1] == results[2] || results[0] == results[2]);
        }

        /// <summary>
        /// 등수별 효과.
        /// </summary>
        private void GiveResultBuff()
        {
            // Uses the same triple-before-pair order. A triple pays once with the triple values
            // for its symbol, and all-different pays the single values for each of the three
            // symbols.
            if (IsTripleMatch(results))
                ProcessSlotResult(results[0], tripleBuff, tripleAmount);
            else if (IsPairMatch(results))
                HandlePairMatchBuffs(results);
            else
                AllDifferentResults(results);
        }

        private void HandlePairMatchBuffs(List<int> results)
        {
            int position;
            int position2;
            // position is a symbol of the matched pair and position2 is the odd one: [a,a,b] gives
            // 0 and 2, [b,a,a] gives 1 and 0, and [a,b,a] gives 2 and 1.
            if (results[0] == results[1])
            { position = 0; position2 = 2; }
            else if (results[1] == results[2])
            { position = 1; position2 = 0; }
            else
            { position = 2; position2 = 1; }
            ProcessSlotResult(results[position], doubleBuff, doubleAmount);
            ProcessSlotResult(results[position2], singleBuff, singleAmount);
        }

        private void AllDifferentResults(List<int> results)
        {
            foreach (int result in results)
                ProcessSlotResult(result, singleBuff, singleAmount);
        }

        /// <summary>
        /// 슬롯 버프를 구분하여 주는 함수
        /// </summary>
        private void ProcessSlotResult(int resultIndex, float buffValue, int dropAmount)
        {
            // Symbol indexes 0–8 add a buff value; any higher index is applied dropAmount times
            // instead.
            if (resultIndex >= 0 && resultIndex < 9)
                GiveSlotBuff(_instanceEnhanceDatas[resultIndex], buffValue);
            else
                DropObject(_instanceEnhanceDatas[resultIndex], dropAmount);
        }

        /// <summary>
        /// 버프 주기.
        /// </summary>
        private void GiveSlotBuff(InstanceEnhanceData instanceEnhanceData, float addValue)
        {
            // Value keeps growing across spins for the life of the popup, since only Awake resets
            // it. For example, two single hits of 0.1 on the same symbol leave 0.2 when it is
            // applied.
            instanceEnhanceData.Value += addValue;
            MMSingleton<InstanceEnhanceManager>.Instance.ApplyInstanceEnhance(instanceEnhanceData);
        }

        /// <summary>
        /// 오브젝트 드롭.
        /// </summary>
        private void DropObject(InstanceEnhanceData instanceEnhanceData, int value)
        {
            // Drops leave Value unchanged and apply the data the given number of times; a count of
            // 0 applies nothing.
            for (int i = 0; i < value; i++)
                MMSingleton<InstanceEnhanceManager>.Instance.ApplyInstanceEnhance(instanceEnhanceData);
        }

        /// <summary>
        /// 스핀 사운드 정지.
        /// </summary>
        private void StopSpinSound()
        {
            // The tracked source is stopped and forgotten. When no source is tracked, any source
            // playing the spin clip is looked up and stopped.
            if (currentSpinAudioSource != null)
            {
                MMPersistentSingleton<MMSoundManager>.Instance.StopSound(currentSpinAudioSource);
                currentSpinAudioSource = null;
            }
            else
            {
                AudioSource existingSource = MMPersistentSingleton<MMSoundManager>.Instance.FindByClip(spinSoundClip);
                if (existingSource != null)
                    MMPersistentSingleton<MMSoundManager>.Instance.StopSound(existingSource);
            }
        }
    }
}
