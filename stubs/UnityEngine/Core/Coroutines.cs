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
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal object waitingOn;
        internal float waitUntilTime;
        internal int resumeFrame;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }
    }
}

namespace UnityEngine.StandIn
{
    internal enum CoroutinePhase { FixedUpdate, Update, EndOfFrame }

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
            foreach (var co in running.Where(c => c.owner == (object)owner && (c.root == routine || c.stack.Contains(routine))).ToArray()) Stop(owner, co);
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
            while (!co.finished)
            {
                if (co.stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    Finish(co);
                    return;
                }
                if (co.finished) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                var yielded = top.Current;
                switch (yielded)
                {
                    case CustomYieldInstruction custom:
                        if (!custom.keepWaiting) continue;
                        co.waitingOn = custom;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        co.waitingOn = wait;
                        co.waitUntilTime = Time.time + wait.seconds;
                        return;
                    default:
                        co.waitingOn = yielded;
                        co.resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            running.Remove(co);
        }

        static bool Ready(Coroutine co, CoroutinePhase phase)
        {
            switch (co.waitingOn)
            {
                case WaitForFixedUpdate _: return phase == CoroutinePhase.FixedUpdate;
                case WaitForEndOfFrame _: return phase == CoroutinePhase.EndOfFrame;
                case WaitForSeconds _: return phase == CoroutinePhase.Update && Time.time >= co.waitUntilTime - 1e-5f;
                case CustomYieldInstruction custom: return phase == CoroutinePhase.Update && !custom.keepWaiting;
                case Coroutine other: return phase == CoroutinePhase.Update && other.finished;
                case AsyncOperation op: return phase == CoroutinePhase.Update && op.isDone;
                default: return phase == CoroutinePhase.Update && Time.frameCount >= co.resumeFrame;
            }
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
                if (!Ready(co, phase)) continue;
                co.waitingOn = null;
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
