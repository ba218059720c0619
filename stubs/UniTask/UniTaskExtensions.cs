// Stand-in for UniTask's extension methods that the game calls: Forget (a failure is logged, a
// cancellation is not), ContinueWith, ToCoroutine (an IEnumerator that waits for the task and
// rethrows its failure), IEnumerator.ToUniTask (runs the routine on the player loop's Update
// stage, as a coroutine would) and GetCancellationTokenOnDestroy.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

namespace Cysharp.Threading.Tasks
{
    public static partial class UniTaskExtensions
    {
        public static void Forget(this UniTask task)
        {
            var promise = task.promise;
            promise?.OnCompleted(() =>
            {
                if (promise.Status == UniTaskStatus.Faulted) UniTaskPromise.PublishUnobserved(promise.Exception);
            });
        }

        public static async UniTask ContinueWith(this UniTask task, Action continuationFunction)
        {
            await task;
            continuationFunction();
        }

        public static IEnumerator ToCoroutine(this UniTask task)
        {
            while (task.Status == UniTaskStatus.Pending) yield return null;
            task.GetAwaiter().GetResult();
        }

        public static UniTask ToUniTask(this IEnumerator enumerator)
        {
            var runner = new EnumeratorRunner(enumerator);
            if (runner.Step()) UniTaskLoop.Add(LoopStage.Update, runner.Step);
            return new UniTask(runner.promise);
        }

        public static CancellationToken GetCancellationTokenOnDestroy(this MonoBehaviour monoBehaviour) => monoBehaviour.destroyCancellationToken;

        sealed class EnumeratorRunner
        {
            internal readonly UniTaskPromise promise = new UniTaskPromise();
            readonly RoutineStack routine;

            internal EnumeratorRunner(IEnumerator routine) { this.routine = new RoutineStack(routine); }

            /// <summary>Runs the routine up to its next wait; false once it has ended.</summary>
            internal bool Step()
            {
                if (!routine.Ready(null)) return true;
                try
                {
                    if (routine.Advance()) return true;
                }
                catch (Exception e)
                {
                    promise.TrySetException(e);
                    return false;
                }
                promise.TrySetResult();
                return false;
            }
        }
    }
}
