// Stand-in for Unity.Jobs: job handles and IJob. Jobs run at once when scheduled, so a handle is
// always complete.
namespace Unity.Jobs
{
    public partial struct JobHandle
    {
        public bool IsCompleted => true;

        public void Complete()
        {
        }

        public static JobHandle CombineDependencies(JobHandle a, JobHandle b) => default;
    }

    public partial interface IJob
    {
        void Execute();
    }

    public static partial class IJobExtensions
    {
        public static JobHandle Schedule<T>(this T job, JobHandle dependsOn = default) where T : struct, IJob
        {
            job.Execute();
            return default;
        }

        public static void Run<T>(this T job) where T : struct, IJob => job.Execute();
    }
}
