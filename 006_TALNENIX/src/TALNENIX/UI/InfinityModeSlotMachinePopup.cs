/*
 * Runs a three-reel slot machine popup that rolls a result, animates the reels to it and turns the
 * outcome into instance enhance buffs. A spin moves through _spinState Idle, Starting, Spinning
 * and Stopping. StartSpinInternal launches the start coroutine and the auto-stop timer, and every
 * stop route goes through RequestStopSpin. That picks the result, plays the matching timeline and
 * stops the reels, and WaitForStopSpin returns to Idle once all reels are Idle. The result is kept
 * in local storage through Results, so Open and Close can grant its buff. After the first spin
 * curStatus becomes Reroll, and later spins cost diamonds and lower _rerollCount.
 */
using System.Collections;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using Dradaria;
using MoreMountains.Tools;
using R3;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Components;
using UnityEngine.Playables;
using UnityEngine.Serialization;

namespace TALNENIX.UI
{
    public class InfinityModeSlotMachinePopup : BasePopup
    {
        /// <summary>
        /// Spin marks the free first spin; Reroll marks spins that cost diamonds and count against
        /// _rerollCount.
        /// </summary>
        enum Status { Spin, Reroll }

        /// <summary>
        /// Rerolls left. Reroll lowers it after each finished reroll spin, and together with the
        /// price table length it picks which price applies.
        /// </summary>
        [SerializeField] int _rerollCount = 3;
        Status curStatus;

        /// <summary>
        /// Roll made by SetFinalResult in the range 0 to 99. Besides choosing the outcome band, it
        /// is passed to every reel's SetSnapTime.
        /// </summary>
        int randomResult;

        // 스킵 여부 (버튼 토글 없음)
        bool isSkip;

        [SerializeField] InfinityModeSlotMachineConfig _config;
        [SerializeField] PlayableDirector _playableDirector;
        [SerializeField] GameObject[] resultEffects;
        [SerializeField] InstanceEnhanceData[] _instanceEnhanceDatas;
        /// <summary>
        /// Reels in stop order. The first reel's symbol count bounds every result index, and each
        /// result index is also used as an index into _instanceEnhanceDatas.
        /// </summary>
        [SerializeField] InfinityModeSlotMachineController[] slotMachineControllers;

        // 버튼
        [SerializeField] GameObject spinButton;
        [SerializeField] GameObject resultButton;
        [SerializeField] GameObject rerollButton;
        [SerializeField] LocalizeStringEvent _rerollStringEvent;
        [SerializeField] GameObject skipButton; // 스킵 버튼

        // 타임라인
        [SerializeField] public PlayableAsset spinTimeline;
        [SerializeField] public PlayableAsset smallTimeline;
        [SerializeField] public PlayableAsset mediumTimeline;
        [SerializeField] public PlayableAsset bigTimeline;

        [SerializeField] AudioClip spinSoundClip;
        [SerializeField] AudioClip rerollSoundClip;

        [SerializeField] [Tooltip("대박 버프 수치")] float tripleBuff;
        [SerializeField] [Tooltip("중박 버프 수치")] float doubleBuff;
        [SerializeField] [Tooltip("소박 버프 수치")] float singleBuff;

        // 코루틴 핸들
        Coroutine startAllControllersCoroutine;
        /// <summary>
        /// Holds the WaitForStopSpin coroutine, not StopAllControllers; while it is non-null, the
        /// second stop path does not start another waiter.
        /// </summary>
        Coroutine stopAllControllersCoroutine;
        Coroutine autoStopCoroutine;

        // 사운드 핸들 (중복 재생 방지)
        AudioSource currentSpinAudioSource;
        AudioSource currentRerollAudioSource;

        // 상태 머신
        enum SpinProcessState { Idle, Starting, Spinning, Stopping }
        /// <summary>
        /// Idle allows a new spin. Starting lasts while reels are being launched and Spinning until
        /// a stop is requested. Stopping lasts until WaitForStopSpin or Close sets it back to Idle.
        /// </summary>
        SpinProcessState _spinState = SpinProcessState.Idle;

        List<int> Results
        {
            // Every read goes to local storage with an empty list as the default, so an empty list
            // means no roll is stored; a write replaces the whole stored list.
            get => TALNENIXSaveLoadManager.Instance.LocalStorage.Get(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST,
                                                               new List<int>());
            set => TALNENIXSaveLoadManager.Instance.LocalStorage.Set(LocalSaveKey.INFINITY_MODE_SLOT_MACHINE_BUFF_LIST,
                                                               value);
        }


        protected override void Awake()
        {
            base.Awake();
        }

        public override void Open()
        {
            // With three stored entries, a finished roll already exists: its buff is granted and
            // the popup is not opened. Otherwise the next spin is the free first one.
            if (Results.Count == 3)
            {
                GiveResultBuff();
                return;
            }

            curStatus = Status.Spin;
            base.Open();
        }

        public override void Close()
        {
            // Closing is refused while any reel is not Idle or the reels are still starting.
            // Otherwise buffs would be granted from a result the reels have not finished showing.
            if (IsAnyControllerSpinning() || startAllControllersCoroutine != null) // 스핀 중에는 닫지 않음
            {
                return;
            }

            // Once past the guard, sounds, the auto-stop timer and the state are cleared before
            // the stored result is applied. No roll means an empty list, which matches neither
            // triple nor pair and has no entries to buff.
            base.Close();
            StopSpinSound();
            StopRerollSound();
            CancelAutoStopCoroutine();
            _spinState = SpinProcessState.Idle;

            GiveResultBuff();
        }

        // === 버튼 핸들러 ===

        // 스핀 버튼: 스핀 시작 or 정지 요청
        public void SpinButtonPerformed(InputAction.CallbackContext context)
        {
            // Presses count only while the spin button is shown in the hierarchy; from Idle they
            // start a spin, and in any other state they ask the running spin to stop.
            if (spinButton == null || !spinButton.activeInHierarchy)
            {
                return;
            }

            if (_spinState == SpinProcessState.Idle)
            {
                StartSpinInternal(false);
            }
            else
            {
                RequestStopSpin();
            }
        }

        // 리롤 버튼 처리
        public void RerollButtonPerformed(InputAction.CallbackContext context)
        {
            // Same routing as the spin button, but an Idle press starts a reroll spin, which
            // checks price and sound before starting.
            if (rerollButton == null || !rerollButton.activeInHierarchy)
            {
                return;
            }

            if (_spinState == SpinProcessState.Idle)
            {
                StartSpinInternal(true);
            }
            else
            {
                RequestStopSpin();
            }
        }

        // 스킵 버튼 처리
        public void SkipButtonPressed()
        {
            // Skip has nothing to act on when no spin runs or a stop is already under way;
            // otherwise it requests a stop with the skip flag for the timeline.
            if (_spinState == SpinProcessState.Idle || _spinState == SpinProcessState.Stopping)
            {
                return;
            }

            RequestStopSpin(skip: true);
        }

        // === 공통: 스핀 시작 ===
        void StartSpinInternal(bool isReroll)
        {
            // A reel that has not returned to Idle blocks a new spin, even when _spinState already
            // reads Idle.
            if (IsAnyControllerSpinning())
            {
                return;
            }

            if (isReroll)
            {
                // 리롤 조건 검사 (비용/재화)
                int priceIndex = Mathf.Clamp(_config.RerollPriceConfig.Length - _rerollCount, 0,
                                             _config.RerollPriceConfig.Length - 1);
                // The index grows as rerolls are used. With three prices and _rerollCount 3 it is
                // 0, then 1, then 2; at 0 rerolls left, the value 3 is clamped back to 2.
                InfinityModeSlotMachinePriceConfig priceConfig = _config.RerollPriceConfig[priceIndex];
                // Diamonds are checked only once the status is Reroll; the cost itself is taken
                // later in StopAllControllers.
                if (curStatus == Status.Reroll && !priceConfig.HasEnoughDiamondsForReroll())
                {
                    return;
                }

                // 이미 재생 중이면 새 리롤 시작 방지 (안전)
                if (currentSpinAudioSource != null && currentSpinAudioSource.isPlaying)
                {
                    // A reroll is refused while the looping spin sound is still playing.
                    return;
                }
            }

            // 스핀 상태 진입
            _spinState = SpinProcessState.Starting;
            isSkip = false; // 새 스핀마다 초기화

            // 버튼 상태
            resultButton.SetActive(false);
            // Only skip stays visible during a spin; UpdateUIAfterSpin and WaitForStopSpin bring
            // the other buttons back.
            spinButton.SetActive(false);
            rerollButton.SetActive(false);
            skipButton.SetActive(true);

            // 리롤 사운드 시작 (중복 방지)
            if (isReroll && (currentRerollAudioSource == null || !currentRerollAudioSource.isPlaying))
            {
                // The handle is kept so StopRerollSound can stop this exact source later.
                currentRerollAudioSource = MMSoundManager.Instance.PlaySound(
                    rerollSoundClip,
                    MMSoundManager.MMSoundManagerTracks.Sfx,
                    transform.position
                );
            }

            // 타임라인/시작 코루틴
            ResetTimeline();
            // The handle stays non-null until the coroutine's last step clears it. Stop requests,
            // Close, ResetTimeline and AutoStopAfterSpin read it to tell that the reels are still
            // being launched.
            startAllControllersCoroutine = StartCoroutine(StartAllControllersCoroutine());

            // 자동 정지 코루틴: 타임라인 길이 후 자동으로 StopSpin 호출
            StartAutoStopCoroutine();
        }

        // === 스핀 정지 요청 (버튼/스킵/자동 모두 여기로) ===
        void RequestStopSpin(bool skip = false)
        {
            if (_spinState == SpinProcessState.Idle || _spinState == SpinProcessState.Stopping)
            {
                return; // 상태 공백 또는 이미 정지 중
            }

            // The state becomes Stopping before any waiting, so repeated button, skip or auto-stop
            // calls return at the check above.
            _spinState = SpinProcessState.Stopping;
            isSkip = skip;

            // 자동 정지 코루틴이 돌고 있어도 중복 호출 방지
            CancelAutoStopCoroutine();

            skipButton.SetActive(false);

            // While reels are still being launched, the stop is deferred to WaitForStartAndStop,
            // which runs the same steps once the launch ends.
            if (startAllControllersCoroutine != null)
            {
                // 시작 코루틴이 끝난 후 안전하게 정지
                StartCoroutine(WaitForStartAndStop(skip));
            }
            else if (IsAnyControllerSpinning())
            {
                // 사운드 종료 처리
                StopSpinSound();
                StopRerollSound();

                // SetFinalResult must run first, because PlayTimeline and StopAllControllers both
                // read the Results it writes.
                SetFinalResult();
                PlayTimeline(skip);
                StartCoroutine(StopAllControllers(skip));

                if (stopAllControllersCoroutine == null)
                {
                    stopAllControllersCoroutine = StartCoroutine(WaitForStopSpin(curStatus));
                }
            }
        }

        // 어떤 컨트롤러든 스핀 중인지 확인
        bool IsAnyControllerSpinning()
        {
            // Any state other than Idle counts, so reels that are still slowing down count as
            // spinning.
            foreach (InfinityModeSlotMachineController c in slotMachineControllers)
            {
                if (c.CurrentState != InfinityModeSlotMachineController.SlotState.Idle)
                {
                    return true;
                }
            }

            return false;
        }

        // === 시작 코루틴 ===
        IEnumerator StartAllControllersCoroutine()
        {
            D.Log("StartAllControllersCoroutine 시작");
            // Reels start halfway through the spin timeline. With a 2 s timeline and three reels,
            // the launch ends after 1 s plus 0.6 s of staggered starts.
            yield return new WaitForSecondsRealtime((float)spinTimeline.duration / 2);

            // 스핀 사운드 시작 (가드)
            if (currentSpinAudioSource == null || !currentSpinAudioSource.isPlaying)
            {
                // The spin sound is started looping, and only if no earlier spin sound is still
                // playing.
                currentSpinAudioSource = MMSoundManager.Instance.PlaySound(
                    spinSoundClip,
                    MMSoundManager.MMSoundManagerTracks.Sfx,
                    transform.position,
                    true
                );
            }

            // 컨트롤러 개별 시작
            foreach (InfinityModeSlotMachineController c in slotMachineControllers)
            {
                D.Log($"슬롯 컨트롤러 {c.name} 스핀 시작");
                c.StartSpin();
                yield return new WaitForSecondsRealtime(0.2f);
            }

            // 상태 전환: Starting -> Spinning
            // 단, 그 사이에 Stop 요청이 왔다면 상태는 Stopping일 수 있으므로 그대로 둠
            if (_spinState == SpinProcessState.Starting)
            {
                _spinState = SpinProcessState.Spinning;
                D.Log("스핀 상태 전환: Starting -> Spinning");
            }

            // Clearing the handle here releases WaitForStartAndStop, AutoStopAfterSpin and
            // WaitForStopSpin, which poll it every frame.
            startAllControllersCoroutine = null;
            D.Log("StartAllControllersCoroutine 종료");
        }

        // === 시작 코루틴 완료 후 정지 수행 ===
        IEnumerator WaitForStartAndStop(bool doSkip)
        {
            D.Log("WaitForStartAndStop 진입");
            while (startAllControllersCoroutine != null)
            {
                yield return null;
            }

            // If the reels came back to Idle during the wait, no result is rolled and
            // WaitForStopSpin is not started.
            if (!IsAnyControllerSpinning())
            {
                yield break; // 이미 멈춘 상태면 처리 종료
            }

            _spinState = SpinProcessState.Stopping;

            D.Log("WaitForStartAndStop: StopAllControllers 실행");
            SetFinalResult();
            PlayTimeline(doSkip);
            StartCoroutine(StopAllControllers(doSkip));

            if (stopAllControllersCoroutine == null)
            {
                stopAllControllersCoroutine = StartCoroutine(WaitForStopSpin(curStatus));
            }

            D.Log("WaitForStartAndStop 종료");
        }

        // === 전체 정지 ===
        IEnumerator StopAllControllers(bool isSkip = false)
        {
            D.Log("StopAllControllers 시작");

            // 사운드 정지 (있다면)
            StopSpinSound();
            StopRerollSound();

            // Each reel gets the roll for its snap timing but is stopped only when a stored result
            // exists for its index. The 0.2 s gap staggers the stops in array order.
            for (int i = 0; i < slotMachineControllers.Length; i++)
            {
                D.Log($"슬롯 컨트롤러 {slotMachineControllers[i].name} 정지 요청");
                slotMachineControllers[i].SetSnapTime(randomResult, isSkip);
                List<int> results = Results;
                if (i < results.Count)
                {
                    slotMachineControllers[i].StopSpin(results[i]);
                    yield return new WaitForSecondsRealtime(0.2f);
                }
            }

            // The cost is taken at the same price index that was checked at start, because
            // _rerollCount is lowered only later, in WaitForStopSpin.
            if (curStatus == Status.Reroll)
            {
                int priceIndex = Mathf.Clamp(_config.RerollPriceConfig.Length - _rerollCount, 0,
                                             _config.RerollPriceConfig.Length - 1);
                _config.RerollPriceConfig[priceIndex].ConsumeCost();
            }

            D.Log("StopAllControllers 종료");
        }

        // === 완료 대기 ===
        IEnumerator WaitForStopSpin(Status status)
        {
            D.Log("WaitForStopSpin 진입");

            // Waits until every reel is Idle and the launch has ended. The status is the value
            // captured when the stop began, so the first spin only switches curStatus to Reroll
            // and later spins use up a reroll.
            while (IsAnyControllerSpinning() || startAllControllersCoroutine != null)
            {
                yield return null;
            }

            if (status == Status.Reroll)
            {
                Reroll();
            }
            else
            {
                curStatus = Status.Reroll;
            }

            // Runs after curStatus is updated, so even after the first spin the reroll button
            // shows when rerolls and diamonds allow.
            UpdateUIAfterSpin();
            StopSpinSound();
            StopRerollSound();
            stopAllControllersCoroutine = null;
            _spinState = SpinProcessState.Idle;

            // 자동 정지 코루틴이 혹시 남아있다면 제거
            CancelAutoStopCoroutine();
            skipButton.SetActive(false);
            // After any spin, only the result button and, when allowed, the reroll button remain
            // visible.
            resultButton.SetActive(true);
            spinButton.SetActive(false);

            D.Log("WaitForStopSpin 종료");
        }

        // === 자동 정지 코루틴 관련 ===
        void StartAutoStopCoroutine()
        {
            // Cancelling first keeps at most one auto-stop timer alive per spin.
            CancelAutoStopCoroutine();
            autoStopCoroutine = StartCoroutine(AutoStopAfterSpin());
        }

        void CancelAutoStopCoroutine()
        {
            if (autoStopCoroutine != null)
            {
                StopCoroutine(autoStopCoroutine);
                autoStopCoroutine = null;
                D.Log("AutoStopAfterSpin 코루틴 취소");
            }
        }

        // 타임라인 재생 기준으로 자동 정지
        IEnumerator AutoStopAfterSpin()
        {
            // 시작 코루틴이 끝날 때까지 대기
            while (startAllControllersCoroutine != null)
            {
                // The timer counts only from the end of the launch, on top of the half-timeline
                // start delay.
                yield return null;
            }


            // 스핀 중이 아니면 자동 정지하지 않음
            if (_spinState != SpinProcessState.Starting && _spinState != SpinProcessState.Spinning)
            {
                // The timer ends without acting when the spin was stopped or the popup closed
                // during the launch.
                autoStopCoroutine = null;
                yield break;
            }

            // 실제 컨트롤러가 Spinning으로 진입할 때까지 대기
            while (!IsAnyControllerSpinning())
            {
                yield return null;
            }

            // 타임라인 길이만큼 대기 후 자동 정지
            float waitTime = Mathf.Max(0.5f, (float)spinTimeline.duration); // 최소 0.5초 안전장치

            D.Log($"AutoStopAfterSpin: {waitTime:F2}s 후 자동 정지 시도");
            // Example: a 2.5 s spin timeline waits 2.5 s, while a 0.3 s one is raised to 0.5 s.
            yield return new WaitForSecondsRealtime(waitTime);

            // 여전히 스핀 중이면 정지 요청
            if (_spinState == SpinProcessState.Spinning)
            {
                D.Log("AutoStopAfterSpin: 자동 정지 트리거");
                // Only Spinning triggers the stop here, because a finished launch has already
                // turned Starting into Spinning.
                RequestStopSpin(); // 내부에서 상태 체크/중복 정지 방지
            }

            autoStopCoroutine = null;
        }

        // === UI 업데이트 ===
        void UpdateUIAfterSpin()
        {
            resultButton.SetActive(true);
            spinButton.SetActive(false);
            skipButton.SetActive(false);

            // Reroll visibility uses the price of the next reroll, since Reroll has already
            // lowered _rerollCount before this runs.
            if (curStatus == Status.Reroll)
            {
                int priceIndex = Mathf.Clamp(_config.RerollPriceConfig.Length - _rerollCount, 0,
                                             _config.RerollPriceConfig.Length - 1);
                InfinityModeSlotMachinePriceConfig priceConfig = _config.RerollPriceConfig[priceIndex];
                rerollButton.SetActive(_rerollCount > 0 && priceConfig.HasEnoughDiamondsForReroll());
            }
        }

        // === 타임라인 초기화/재생 ===
        void ResetTimeline()
        {
            // A launch still in progress keeps its current timeline running.
            if (startAllControllersCoroutine != null)
            {
                return; // 이미 시작 중이면 스킵
            }

            _playableDirector.Stop();

            // Turns off the first active result effect it finds, hiding the previous outcome
            // before the spin timeline starts.
            foreach (GameObject effect in resultEffects)
            {
                if (effect.activeSelf)
                {
                    effect.SetActive(false);
                    break;
                }
            }

            _playableDirector.Play(spinTimeline);
        }

        // === 결과 계산 ===
        void SetFinalResult()
        {
            // Bands over 0 to 99: below 8 gives three of a kind (8%), 8 to 39 a pair (32%), and 40
            // or more three different symbols (60%). For example, a roll of 25 builds a pair.
            randomResult = Random.Range(0, 100);
            List<int> results = new List<int>();
            if (randomResult < 8)
            {
                SetTripleResult(results);
            }
            else if (randomResult < 40)
            {
                SetPairResult(results);
            }
            else
            {
                SetAllDifferentResult(results);
            }

            Results = results;
        }

        void SetTripleResult(List<int> results)
        {
            // This local randomResult is a symbol index and leaves the roll field unchanged; one
            // entry is added per reel.
            int randomResult = Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
            for (int i = 0; i < slotMachineControllers.Length; i++)
            {
                results.Add(randomResult);
            }
        }

        void SetPairResult(List<int> results)
        {
            // first and second must differ, so the retry loop ends only if the first reel has at
            // least two symbols. One randomly chosen reel gets second and every other reel gets
            // first.
            int first = Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
            int second = Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
            while (first == second)
            {
                second = Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
            }

            int different = Random.Range(0, slotMachineControllers.Length);
            for (int i = 0; i < slotMachineControllers.Length; i++)
            {
                results.Add(i == different ? second : first);
            }
        }

        void SetAllDifferentResult(List<int> results)
        {
            // Always builds exactly three entries, each redrawn until it differs from the earlier
            // ones; this needs at least three symbols to finish.
            results.Add(Random.Range(0, slotMachineControllers[0].slotSymbols.Count));
            int second = 0;
            while (true)
            {
                second = Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
                if (second != results[0]) break;
            }

            results.Add(second);
            int third = 0;
            while (true)
            {
                third = Random.Range(0, slotMachineControllers[0].slotSymbols.Count);
                if (third != results[0] && third != results[1]) break;
            }

            results.Add(third);
        }

        void PlayTimeline(bool isSkip = false)
        {
            _playableDirector.Stop();
            List<int> results = Results;

            // 빠른 스킵: 타임라인 끝으로 점프
            if (isSkip)
            {
                _playableDirector.time = 3.5;
            }

            // The timeline follows the stored outcome: three equal symbols play big, any two equal
            // play medium, and anything else plays small, including a list without three entries.
            if (IsTripleMatch(results))
            {
                _playableDirector.Play(bigTimeline);
            }
            else if (IsPairMatch(results))
            {
                _playableDirector.Play(mediumTimeline);
            }
            else
            {
                _playableDirector.Play(smallTimeline);
            }
        }

        bool IsTripleMatch(List<int> results)
        {
            // Both checks require exactly three entries, and IsPairMatch is also true for three of
            // a kind, so callers test IsTripleMatch first.
            return results.Count == 3 && results[0] == results[1] && results[1] == results[2];
        }

        bool IsPairMatch(List<int> results)
        {
            return results.Count == 3 &&
                   (results[0] == results[1] || results[1] == results[2] || results[0] == results[2]);
        }


        void GiveResultBuff()
        {
            List<int> results = Results;
            // A triple gives one tripleBuff to its symbol, and a pair gives doubleBuff to the
            // paired symbol and singleBuff to the odd one. Three different symbols each get
            // singleBuff.
            if (IsTripleMatch(results))
            {
                GiveSlotBuff(_instanceEnhanceDatas[results[0]], tripleBuff);
            }
            else if (IsPairMatch(results))
            {
                HandlePairMatchBuffs(results);
            }
            else
            {
                GiveAllBuffs(results, singleBuff);
            }
        }

        void HandlePairMatchBuffs(List<int> results)
        {
            // Example: [4, 1, 4] fails both equalities, so the last branch treats results[2],
            // symbol 4, as the pair and results[1], symbol 1, as the odd one.
            if (results[0] == results[1])
            {
                GiveSlotBuff(_instanceEnhanceDatas[results[0]], doubleBuff);
                GiveSlotBuff(_instanceEnhanceDatas[results[2]], singleBuff);
            }
            else if (results[1] == results[2])
            {
                GiveSlotBuff(_instanceEnhanceDatas[results[1]], doubleBuff);
                GiveSlotBuff(_instanceEnhanceDatas[results[0]], singleBuff);
            }
            else
            {
                GiveSlotBuff(_instanceEnhanceDatas[results[2]], doubleBuff);
                GiveSlotBuff(_instanceEnhanceDatas[results[1]], singleBuff);
            }
        }

        void GiveAllBuffs(List<int> results, float value)
        {
            foreach (int index in results)
            {
                GiveSlotBuff(_instanceEnhanceDatas[index], value);
            }
        }

        void GiveSlotBuff(InstanceEnhanceData instanceEnhanceData, float value)
        {
            // Writes the amount into the serialized InstanceEnhanceData before applying it. The
            // same object is reused each time that symbol is buffed, so its Value holds the last
            // amount given.
            instanceEnhanceData.Value = value;
            InstanceEnhanceManager.Instance.ApplyInstanceEnhance(instanceEnhanceData);
        }

        void Reroll()
        {
            // Called only after a reroll spin finishes; the cost text then shows the price at the
            // new index.
            _rerollCount--;
            UpdateRerollCostUI();
        }

        void UpdateRerollCostUI()
        {
            // Only the persistent variable named "0" on the localized reroll text is updated, and
            // the cast requires it to be an IntVariable.
            if (_rerollStringEvent != null &&
                _rerollStringEvent.StringReference.TryGetValue("0", out var item))
            {
                try
                {
                    int priceIndex = Mathf.Clamp(_config.RerollPriceConfig.Length - _rerollCount, 0,
                                                 _config.RerollPriceConfig.Length - 1);
                    InfinityModeSlotMachinePriceConfig priceConfig = _config.RerollPriceConfig[priceIndex];
                    ((UnityEngine.Localization.SmartFormat.PersistentVariables.IntVariable)item).Value =
                        priceConfig.GetCost();
                }
                catch
                {
                    // Ignore errors when updating reroll cost UI
                }
            }
        }

        void StopSpinSound()
        {
            // Uses the handle kept at play time; without one, it searches the sound manager by
            // clip so a looping spin sound can still be stopped.
            if (currentSpinAudioSource != null)
            {
                MMSoundManager.Instance.StopSound(currentSpinAudioSource);
                currentSpinAudioSource = null;
            }
            else
            {
                AudioSource audioSource = MMSoundManager.Instance.FindByClip(spinSoundClip);
                if (audioSource != null)
                {
                    MMSoundManager.Instance.StopSound(audioSource);
                }
            }
        }

        void StopRerollSound()
        {
            // Same fallback as StopSpinSound, for the reroll clip.
            if (currentRerollAudioSource != null)
            {
                MMSoundManager.Instance.StopSound(currentRerollAudioSource);
                currentRerollAudioSource = null;
            }
            else
            {
                AudioSource audioSource = MMSoundManager.Instance.FindByClip(rerollSoundClip);
                if (audioSource != null)
                {
                    MMSoundManager.Instance.StopSound(audioSource);
                }
            }
        }
    }
}
