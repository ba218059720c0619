// Stand-in for Unity.Entities.IJobEntity and the scheduling methods Unity's code generation writes for
// it (Run, Schedule, ScheduleParallel, with or without a query). The job runs at once, by reflection
// over its Execute parameters: ref/in components and buffers, Entity, and [EntityIndexInQuery] int;
// [WithAll] on the job adds required components. ref parameters are written back after each call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Jobs;

namespace Unity.Entities
{
    public partial interface IJobEntity
    {
    }

    public static partial class IJobEntityExtensions
    {
        /// <summary>
        /// The job runs at once on the calling thread, dependsOn is ignored and a default handle
        /// comes back, so there is no job to wait on.
        /// </summary>
        public static JobHandle Schedule<T>(this T job, JobHandle dependsOn = default) where T : struct, IJobEntity => JobEntityRunner.Run(job, null);
        public static JobHandle Schedule<T>(this T job, EntityQuery query, JobHandle dependsOn = default) where T : struct, IJobEntity => JobEntityRunner.Run(job, query);
        /// <summary>
        /// The parallel forms run the same way as Schedule: serially, at once, on the calling
        /// thread. The sort keys and entity order of a parallel run play no part.
        /// </summary>
        public static JobHandle ScheduleParallel<T>(this T job, JobHandle dependsOn = default) where T : struct, IJobEntity => JobEntityRunner.Run(job, null);
        public static JobHandle ScheduleParallel<T>(this T job, EntityQuery query, JobHandle dependsOn = default) where T : struct, IJobEntity => JobEntityRunner.Run(job, query);
        /// <summary>
        /// Run takes the same path, with the same Execute planning and query building as the
        /// scheduling forms.
        /// </summary>
        public static void Run<T>(this T job) where T : struct, IJobEntity => JobEntityRunner.Run(job, null);
        public static void Run<T>(this T job, EntityQuery query) where T : struct, IJobEntity => JobEntityRunner.Run(job, query);
    }

    static class JobEntityRunner
    {
        enum Kind { Component, Entity, Index }

        sealed class Plan
        {
            public MethodInfo execute;
            public Kind[] kinds;
            public Type[] stores;
            public bool[] writeBack;
            public Type[] all;
        }

        static readonly Dictionary<Type, Plan> plans = new Dictionary<Type, Plan>();

        static Plan PlanFor(Type job)
        {
            if (plans.TryGetValue(job, out var plan)) return plan;
            var execute = job.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Single(m => m.Name == "Execute" && m.DeclaringType == job);
            var ps = execute.GetParameters();
            plan = new Plan { execute = execute, kinds = new Kind[ps.Length], stores = new Type[ps.Length], writeBack = new bool[ps.Length] };
            var all = new List<Type>();
            for (int k = 0; k < ps.Length; k++)
            {
                var p = ps[k];
                var t = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                if (t == typeof(Entity)) plan.kinds[k] = Kind.Entity;
                else if (p.IsDefined(typeof(EntityIndexInQueryAttribute))) plan.kinds[k] = Kind.Index;
                else
                {
                    var component = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(DynamicBuffer<>) ? t.GetGenericArguments()[0] : t;
                    plan.stores[k] = component;
                    plan.writeBack[k] = p.ParameterType.IsByRef && !p.IsIn && component == t;
                    all.Add(component);
                }
            }
            foreach (var w in job.GetCustomAttributes<WithAllAttribute>()) all.AddRange(w.Types);
            plan.all = all.Distinct().ToArray();
            return plans[job] = plan;
        }

        internal static JobHandle Run(object job, EntityQuery query)
        {
            var plan = PlanFor(job.GetType());
            var state = SystemState.Current;
            var manager = query?.Manager ?? state?.EntityManager ?? World.DefaultGameObjectInjectionWorld.EntityManager;
            query ??= manager.GetQuery(plan.all, Type.EmptyTypes);
            state?.AddQuery(query);
            var stores = plan.stores.Select(t => t == null ? null : manager.GetStore(t)).ToArray();
            var args = new object[plan.kinds.Length];
            var indices = query.Indices();
            for (int n = 0; n < indices.Count; n++)
            {
                int i = indices[n];
                for (int k = 0; k < args.Length; k++)
                    args[k] = plan.kinds[k] == Kind.Entity ? manager.EntityAt(i) : plan.kinds[k] == Kind.Index ? n : stores[k].Get(i);
                try { plan.execute.Invoke(job, args); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                for (int k = 0; k < args.Length; k++)
                    if (plan.writeBack[k]) stores[k].Set(i, args[k]);
            }
            return default;
        }
    }
}
