// Stand-in for UniTask's async method builders (what `async UniTask`, `async UniTask<T>` and
// `async UniTaskVoid` methods compile against). A method that finishes without awaiting returns a
// finished task; at its first pending await the state machine is boxed once and resumed from the
// awaited task's completion. An exception thrown out of an `async UniTaskVoid` method is logged.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks.CompilerServices
{
    public partial struct AsyncUniTaskMethodBuilder
    {
        UniTaskPromise promise;

        public static AsyncUniTaskMethodBuilder Create() => default;

        public UniTask Task => new UniTask(promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine) { }

        public void SetResult() => promise?.TrySetResult();

        public void SetException(Exception exception)
        {
            if (promise == null) promise = new UniTaskPromise();
            promise.TrySetException(exception);
        }

        /// <summary>
        /// On the first pending await, the state machine is boxed once. Every later await of the
        /// same call reuses that continuation, stored on the promise. UniTask instead moves the
        /// state machine into a pooled runner object.
        /// </summary>
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(StateMachineBox.Resume(ref promise, ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(StateMachineBox.Resume(ref promise, ref stateMachine));
        }
    }

    public partial struct AsyncUniTaskMethodBuilder<T>
    {
        UniTaskPromise<T> promise;
        T result;

        public static AsyncUniTaskMethodBuilder<T> Create() => default;

        public UniTask<T> Task => promise != null ? new UniTask<T>(promise) : new UniTask<T>(result);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine) { }

        public void SetResult(T value)
        {
            if (promise == null) result = value;
            else promise.TrySetResult(value);
        }

        public void SetException(Exception exception)
        {
            if (promise == null) promise = new UniTaskPromise<T>();
            promise.TrySetException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(StateMachineBox.Resume(ref promise, ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(StateMachineBox.Resume(ref promise, ref stateMachine));
        }
    }

    public partial struct AsyncUniTaskVoidMethodBuilder
    {
        UniTaskPromise promise;

        public static AsyncUniTaskVoidMethodBuilder Create() => default;

        public UniTaskVoid Task => default;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine) { }

        public void SetResult() { }

        public void SetException(Exception exception) => UniTaskPromise.PublishUnobserved(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.OnCompleted(StateMachineBox.Resume(ref promise, ref stateMachine));
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(StateMachineBox.Resume(ref promise, ref stateMachine));
        }
    }

    internal static partial class StateMachineBox
    {
        /// <summary>
        /// The continuation that resumes the state machine. The promise is made before the state
        /// machine is boxed, so the builder inside the box and the caller's copy share it.
        /// </summary>
        internal static Action Resume<TPromise, TStateMachine>(ref TPromise promise, ref TStateMachine stateMachine)
            where TPromise : UniTaskPromise, new() where TStateMachine : IAsyncStateMachine
        {
            if (promise == null) promise = new TPromise();
            if (promise.moveNext == null)
            {
                IAsyncStateMachine boxed = stateMachine;
                promise.moveNext = boxed.MoveNext;
            }
            return promise.moveNext;
        }
    }
}
