// Stand-in for UniTask's static factory (UniTask.Delay, DelayFrame, Yield, NextFrame, WaitWhile,
// WaitForEndOfFrame, SwitchToMainThread, CompletedTask, FromResult, Void) and PlayerLoopTiming.
// Waits are checked at the runs of the player-loop stage that the timing names; Delay counts the
// loop's scaled time, or unscaled time when ignoreTimeScale is set; a cancelled token cancels the
// wait at the next check.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

namespace Cysharp.Threading.Tasks
{
    /// <summary>The player-loop stage a wait resumes in (LastPostLateUpdate is the end of the frame).</summary>
    public enum PlayerLoopTiming
    {
        Initialization,
        EarlyUpdate,
        FixedUpdate,
        PreUpdate,
        Update,
        PreLateUpdate,
        PostLateUpdate,
        LastPostLateUpdate,
    }

    public readonly partial struct UniTask
    {
        public static readonly UniTask CompletedTask = default;

        public static UniTask<T> FromResult<T>(T value) => new UniTask<T>(value);

        public static void Void(Func<UniTaskVoid> asyncAction) => asyncAction().Forget();

        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            return Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale, delayTiming, cancellationToken);
        }

        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            double seconds = delayTimeSpan.TotalSeconds;
            double elapsed = 0;
            int startFrame = Time.frameCount;
            return UniTaskLoop.Wait(UniTaskLoop.StageOf(delayTiming), cancellationToken, () =>
            {
                // The frame the delay starts in has already passed its time.
                if (Time.frameCount != startFrame)
                {
                    if (!ignoreTimeScale) elapsed += Time.deltaTime;
                    else elapsed += Time.inFixedTimeStep ? Time.fixedUnscaledDeltaTime : Time.unscaledDeltaTime;
                }
                return elapsed >= seconds - 1e-6;
            });
        }

        /// <summary>Finishes at the given timing once <paramref name="delayFrameCount"/> frames have begun since the call (0: its next run).</summary>
        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            int target = Time.frameCount + delayFrameCount;
            return UniTaskLoop.Wait(UniTaskLoop.StageOf(delayTiming), cancellationToken, () => Time.frameCount >= target);
        }

        /// <summary>Finishes at the next run of the Update stage, which may be later in this same frame.</summary>
        public static UniTask Yield() => Yield(default(CancellationToken));

        public static UniTask Yield(CancellationToken cancellationToken) => UniTaskLoop.Wait(LoopStage.Update, cancellationToken, () => true);

        /// <summary>Finishes at the Update stage of a later frame.</summary>
        public static UniTask NextFrame()
        {
            int frame = Time.frameCount;
            return UniTaskLoop.Wait(LoopStage.Update, default, () => Time.frameCount > frame);
        }

        public static UniTask WaitForEndOfFrame(MonoBehaviour coroutineRunner) => UniTaskLoop.Wait(LoopStage.EndOfFrame, default, () => true);

        public static UniTask WaitWhile(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            return UniTaskLoop.Wait(UniTaskLoop.StageOf(timing), cancellationToken, () => !predicate());
        }

        /// <summary>Finished at once on the main thread; from another thread it resumes in the main context's next pump.</summary>
        public static UniTask SwitchToMainThread()
        {
            if (Engine.IsMainThread) return CompletedTask;
            var promise = new UniTaskPromise();
            Engine.MainContext.Post(_ => promise.TrySetResult(), null);
            return new UniTask(promise);
        }
    }
}
