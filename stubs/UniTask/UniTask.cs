// Stand-in for Cysharp UniTask's task types: UniTask, UniTask<T>, UniTaskVoid, UniTaskStatus and
// their awaiters. A task with no promise behind it (default, CompletedTask, FromResult) has
// Succeeded; the others finish when their promise does, and awaits resume right there.
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    public enum UniTaskStatus
    {
        Pending,
        Succeeded,
        Faulted,
        Canceled,
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        internal readonly UniTaskPromise promise;

        internal UniTask(UniTaskPromise promise) { this.promise = promise; }

        public UniTaskStatus Status => promise == null ? UniTaskStatus.Succeeded : promise.Status;

        /// <summary>
        /// A task here can be awaited any number of times. UniTask allows a task to be awaited only
        /// once, because its source may be pooled and reused.
        /// </summary>
        public Awaiter GetAwaiter() => new Awaiter(promise);

        public readonly partial struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTaskPromise promise;

            internal Awaiter(UniTaskPromise promise) { this.promise = promise; }

            public bool IsCompleted => promise == null || promise.Status != UniTaskStatus.Pending;

            public void GetResult() => promise?.ThrowIfFailed();

            public void OnCompleted(Action continuation) => promise.OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => promise.OnCompleted(continuation);
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly partial struct UniTask<T>
    {
        internal readonly UniTaskPromise<T> promise;
        readonly T result;

        internal UniTask(UniTaskPromise<T> promise) { this.promise = promise; result = default; }

        internal UniTask(T result) { promise = null; this.result = result; }

        public UniTaskStatus Status => promise == null ? UniTaskStatus.Succeeded : promise.Status;

        public Awaiter GetAwaiter() => new Awaiter(this);

        public readonly partial struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTask<T> task;

            internal Awaiter(UniTask<T> task) { this.task = task; }

            public bool IsCompleted => task.Status != UniTaskStatus.Pending;

            public T GetResult()
            {
                if (task.promise == null) return task.result;
                task.promise.ThrowIfFailed();
                return task.promise.Result;
            }

            public void OnCompleted(Action continuation) => task.promise.OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => task.promise.OnCompleted(continuation);
        }
    }

    /// <summary>The result of an `async UniTaskVoid` method: nothing to await; its exceptions are logged.</summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly partial struct UniTaskVoid
    {
        public void Forget() { }
    }

    public partial class UniTaskCompletionSource
    {
        readonly UniTaskPromise promise = new UniTaskPromise();

        public UniTask Task => new UniTask(promise);

        public bool TrySetResult() => promise.TrySetResult();
    }

    public partial class UniTaskCompletionSource<T>
    {
        readonly UniTaskPromise<T> promise = new UniTaskPromise<T>();

        public UniTask<T> Task => new UniTask<T>(promise);

        public bool TrySetResult(T result) => promise.TrySetResult(result);
    }
}
