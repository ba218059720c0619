// Stand-in for R3's Unity glue (R3.Unity): frame and time providers that the player loop advances
// (UnityFrameProvider.Update at the Update stage, UnityFrameProvider.FixedUpdate at each fixed step,
// UnityTimeProvider.Update on scaled game time, checked at the Update stage), installed as
// ObservableSystem's defaults when the stand-in assembly loads; unhandled errors go to
// Debug.LogException. A fresh engine (Engine.Reset) drops what they hold.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.StandIn;

namespace R3
{
    public sealed partial class UnityFrameProvider : FrameProvider
    {
        public static readonly UnityFrameProvider Update = new UnityFrameProvider(LoopStage.Update);
        public static readonly UnityFrameProvider FixedUpdate = new UnityFrameProvider(LoopStage.FixedUpdate);

        readonly List<IFrameRunnerWorkItem> items = new List<IFrameRunnerWorkItem>();

        UnityFrameProvider(LoopStage stage)
        {
            Engine.Register(stage, Run);
            Engine.OnReset += items.Clear;
        }

        public override long GetFrameCount() => Time.frameCount;

        public override void Register(IFrameRunnerWorkItem callback) => items.Add(callback);

        /// <summary>Steps the items registered before this call; an item that returns false or throws is dropped.</summary>
        void Run()
        {
            long frame = GetFrameCount();
            foreach (var item in items.ToArray())
            {
                bool keep;
                try { keep = item.MoveNext(frame); }
                catch (Exception e)
                {
                    keep = false;
                    ObservableSystem.GetUnhandledExceptionHandler()(e);
                }
                if (!keep) items.Remove(item);
            }
        }
    }

    public sealed partial class UnityTimeProvider : TimeProvider
    {
        public static readonly UnityTimeProvider Update = new UnityTimeProvider();

        readonly List<Timer> timers = new List<Timer>();

        UnityTimeProvider()
        {
            Engine.Register(LoopStage.Update, Run);
            Engine.OnReset += timers.Clear;
        }

        public override long TimestampFrequency => TimeSpan.TicksPerSecond;

        public override long GetTimestamp() => (long)(Time.timeAsDouble * TimeSpan.TicksPerSecond);

        public override ITimer CreateTimer(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period)
        {
            var timer = new Timer(this, callback, state);
            timer.Change(dueTime, period);
            return timer;
        }

        void Run()
        {
            foreach (var timer in timers.ToArray()) timer.Tick(Time.timeAsDouble);
        }

        /// <summary>Fires at most once a frame when game time reaches its due time; a period reschedules it.</summary>
        sealed class Timer : ITimer
        {
            readonly UnityTimeProvider owner;
            readonly TimerCallback callback;
            readonly object state;
            double dueAt;
            double period;

            internal Timer(UnityTimeProvider owner, TimerCallback callback, object state)
            {
                this.owner = owner;
                this.callback = callback;
                this.state = state;
            }

            public bool Change(TimeSpan dueTime, TimeSpan period)
            {
                owner.timers.Remove(this);
                if (dueTime == Timeout.InfiniteTimeSpan) return true;
                dueAt = Time.timeAsDouble + dueTime.TotalSeconds;
                this.period = period > TimeSpan.Zero ? period.TotalSeconds : 0;
                owner.timers.Add(this);
                return true;
            }

            internal void Tick(double now)
            {
                if (now < dueAt) return;
                if (period > 0) dueAt = Math.Max(dueAt + period, now);
                else owner.timers.Remove(this);
                callback(state);
            }

            public void Dispose() => owner.timers.Remove(this);

            public ValueTask DisposeAsync()
            {
                Dispose();
                return default;
            }
        }
    }

#pragma warning disable CA2255 // the stand-in assembly installs its providers as it loads, as R3.Unity does at startup
    static class UnityProviderInstaller
    {
        [ModuleInitializer]
        internal static void Install()
        {
            ObservableSystem.DefaultFrameProvider = UnityFrameProvider.Update;
            ObservableSystem.DefaultTimeProvider = UnityTimeProvider.Update;
            ObservableSystem.RegisterUnhandledExceptionHandler(e => Debug.LogException(e));
        }
    }
}
