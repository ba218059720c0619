// Stand-in for Unity's coroutines and yield instructions: a routine runs to its first yield when
// started, then resumes on the player loop as its yield says (null: next frame; WaitForSeconds:
// scaled time; WaitForSecondsRealtime: unscaled; WaitForFixedUpdate; WaitForEndOfFrame; WaitUntil /
// WaitWhile / CustomYieldInstruction; a nested IEnumerator or Coroutine; an AsyncOperation).
// Also Invoke and InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float waitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < waitUntil - 1e-6f;
                if (!wait) waitUntil = -1f;
                return wait;
            }
        }
        public override void Reset() { waitUntil = -1f; }
    }

    public sealed partial class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly RoutineStack routine;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = routine;
            this.methodName = methodName;
            this.routine = new RoutineStack(routine);
        }
    }
}

namespace UnityEngine.StandIn
{
    internal enum CoroutinePhase { FixedUpdate, Update, EndOfFrame }

    /// <summary>
    /// A routine with the routines it yields nested in it, run from wait to wait: shared by coroutines and by
    /// UniTask's awaits of an IEnumerator.
    /// </summary>
    internal sealed class RoutineStack
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        float waitUntilTime;
        int resumeFrame;

        internal RoutineStack(IEnumerator routine) => stack.Push(routine);

        internal bool Contains(IEnumerator routine) => stack.Contains(routine);

        /// <summary>
        /// Runs until the routine yields something that waits (true) or ends (false); what it throws goes to the
        /// caller. A coroutine stopped from inside its own step counts as waiting (its owner has ended it).
        /// </summary>
        internal bool Advance(Coroutine co = null)
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more = top.MoveNext();
                if (co != null && co.finished) return true;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                var yielded = top.Current;
                switch (yielded)
                {
                    case CustomYieldInstruction custom:
                        if (!custom.keepWaiting) continue;
                        waitingOn = custom;
                        return true;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        waitingOn = wait;
                        waitUntilTime = Time.time + wait.seconds;
                        return true;
                    default:
                        waitingOn = yielded;
                        resumeFrame = Time.frameCount + 1;
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the wait is over in this phase of the frame; without a phase (UniTask), fixed-update and
        /// end-of-frame waits resume on the next frame like any other yield.
        /// </summary>
        internal bool Ready(CoroutinePhase? phase)
        {
            if (phase != null)
            {
                if (waitingOn is WaitForFixedUpdate) return phase == CoroutinePhase.FixedUpdate;
                if (waitingOn is WaitForEndOfFrame) return phase == CoroutinePhase.EndOfFrame;
                if (phase != CoroutinePhase.Update) return false;
            }
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= waitUntilTime - 1e-5f;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case Coroutine other: return other.finished;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount >= resumeFrame;
            }
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() => running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine(owner, routine, methodName);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co == null) return;
            co.finished = true;
            running.Remove(co);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in running.Where(c => c.owner == (object)owner && (c.root == routine || c.routine.Contains(routine))).ToArray()) Stop(owner, co);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var co in running.Where(c => c.owner == (object)owner && c.methodName == methodName).ToArray()) Stop(owner, co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) Stop(owner, co);
        }

        /// <summary>Runs the routine until it yields something that waits, or ends.</summary>
        static void Advance(Coroutine co)
        {
            bool waiting;
            try { waiting = co.routine.Advance(co); }
            catch (Exception e)
            {
                Debug.LogException(e, co.owner);
                Finish(co);
                return;
            }
            if (!waiting) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            running.Remove(co);
        }

        internal static void Run(CoroutinePhase phase)
        {
            foreach (var co in running.ToArray())
            {
                if (co.finished) continue;
                if (!Object.IsAlive(co.owner) || !co.owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (!co.routine.Ready(phase)) continue;
                Advance(co);
            }
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
            public bool removed;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Clear() => entries.Clear();

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            entries.Add(new Entry { owner = owner, method = method, due = Time.time + Math.Max(0f, delay), repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            entries.RemoveAll(e => e.removed = ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        static void Remove(Entry e)
        {
            e.removed = true;
            entries.Remove(e);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return entries.Any(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        internal static void Run()
        {
            foreach (var e in entries.ToArray())
            {
                if (e.removed) continue;
                if (!Object.IsAlive(e.owner))
                {
                    Remove(e);
                    continue;
                }
                if (Time.time < e.due - 1e-5f) continue;
                if (e.repeat > 0f) e.due += e.repeat;
                else Remove(e);
                if (e.owner.isActiveAndEnabled || e.repeat <= 0f) Lifecycle.InvokeMessage(e.owner, e.method, null);
            }
        }
    }
}
