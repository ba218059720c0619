// Stand-in for UniTask's internals (not a UniTask API): the promise behind a pending UniTask, the
// logging of unobserved exceptions (Debug.LogException, as UniTask's default handler does;
// cancellations are not logged), and the player-loop runner that the timings hook into through
// UnityEngine.StandIn.Engine. An item added while its stage runs waits for that stage's next run.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine.StandIn;

namespace Cysharp.Threading.Tasks
{
    internal partial class UniTaskPromise
    {
        readonly object gate = new object();
        Action continuations;
        ExceptionDispatchInfo error;

        /// <summary>The boxed state machine of the async method this promise belongs to.</summary>
        internal Action moveNext;

        public UniTaskStatus Status { get; private set; }

        public Exception Exception => error?.SourceException;

        public bool TrySetResult() => Complete(UniTaskStatus.Succeeded, null);

        public bool TrySetException(Exception e) =>
            Complete(e is OperationCanceledException ? UniTaskStatus.Canceled : UniTaskStatus.Faulted, ExceptionDispatchInfo.Capture(e));

        public bool TrySetCanceled(CancellationToken token) => TrySetException(new OperationCanceledException(token));

        bool Complete(UniTaskStatus status, ExceptionDispatchInfo edi)
        {
            Action run;
            lock (gate)
            {
                if (Status != UniTaskStatus.Pending) return false;
                error = edi;
                Status = status;
                run = continuations;
                continuations = null;
            }
            run?.Invoke();
            return true;
        }

        public void OnCompleted(Action continuation)
        {
            lock (gate)
            {
                if (Status == UniTaskStatus.Pending)
                {
                    continuations += continuation;
                    return;
                }
            }
            continuation();
        }

        public void ThrowIfFailed() => error?.Throw();

        internal static void PublishUnobserved(Exception e)
        {
            if (e is OperationCanceledException) return;
            UnityEngine.Debug.LogException(e);
        }
    }

    internal sealed partial class UniTaskPromise<T> : UniTaskPromise
    {
        public T Result;

        public bool TrySetResult(T result)
        {
            if (Status != UniTaskStatus.Pending) return false;
            Result = result;
            return TrySetResult();
        }
    }

    /// <summary>Runs the pending waits of each stage of the stand-in player loop.</summary>
    internal static partial class UniTaskLoop
    {
        static readonly object gate = new object();
        static readonly Dictionary<LoopStage, List<Func<bool>>> running = new Dictionary<LoopStage, List<Func<bool>>>();
        static readonly Dictionary<LoopStage, List<Func<bool>>> waiting = new Dictionary<LoopStage, List<Func<bool>>>();
        static int generation;

        static UniTaskLoop()
        {
            foreach (LoopStage stage in Enum.GetValues(typeof(LoopStage)))
            {
                running[stage] = new List<Func<bool>>();
                waiting[stage] = new List<Func<bool>>();
                Engine.Register(stage, () => Run(stage));
            }
            Engine.OnReset += () =>
            {
                lock (gate)
                {
                    generation++;
                    foreach (var list in running.Values) list.Clear();
                    foreach (var list in waiting.Values) list.Clear();
                }
            };
        }

        internal static LoopStage StageOf(PlayerLoopTiming timing)
        {
            switch (timing)
            {
                case PlayerLoopTiming.Initialization: return LoopStage.Initialization;
                case PlayerLoopTiming.EarlyUpdate: return LoopStage.EarlyUpdate;
                case PlayerLoopTiming.FixedUpdate: return LoopStage.FixedUpdate;
                case PlayerLoopTiming.PreUpdate: return LoopStage.PreUpdate;
                case PlayerLoopTiming.PreLateUpdate: return LoopStage.PreLateUpdate;
                case PlayerLoopTiming.PostLateUpdate: return LoopStage.PostLateUpdate;
                case PlayerLoopTiming.LastPostLateUpdate: return LoopStage.EndOfFrame;
                // Every timing not named above runs in the Update stage here; UniTask runs each
                // timing at its own point in the player loop.
                default: return LoopStage.Update;
            }
        }

        /// <summary>Calls <paramref name="item"/> at each run of the stage from its next one on, until it returns false.</summary>
        internal static void Add(LoopStage stage, Func<bool> item)
        {
            lock (gate) waiting[stage].Add(item);
        }

        /// <summary>A task that finishes at the first run of the stage where <paramref name="done"/> holds.</summary>
        internal static UniTask Wait(LoopStage stage, CancellationToken token, Func<bool> done)
        {
            if (token.IsCancellationRequested) return Canceled(token);
            var promise = new UniTaskPromise();
            Add(stage, () =>
            {
                if (token.IsCancellationRequested)
                {
                    promise.TrySetCanceled(token);
                    return false;
                }
                try
                {
                    if (!done()) return true;
                }
                catch (Exception e)
                {
                    promise.TrySetException(e);
                    return false;
                }
                promise.TrySetResult();
                return false;
            });
            return new UniTask(promise);
        }

        internal static UniTask Canceled(CancellationToken token)
        {
            var promise = new UniTaskPromise();
            promise.TrySetCanceled(token);
            return new UniTask(promise);
        }

        static void Run(LoopStage stage)
        {
            Func<bool>[] items;
            int gen;
            lock (gate)
            {
                var list = running[stage];
                list.AddRange(waiting[stage]);
                waiting[stage].Clear();
                if (list.Count == 0) return;
                items = list.ToArray();
                list.Clear();
                gen = generation;
            }
            for (int i = 0; i < items.Length; i++)
            {
                bool keep;
                try { keep = items[i](); }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                    keep = false;
                }
                lock (gate)
                {
                    if (gen != generation) return;
                    if (keep) running[stage].Add(items[i]);
                }
            }
        }
    }
}
