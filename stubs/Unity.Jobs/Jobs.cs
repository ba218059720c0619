// Stand-in for Unity.Jobs: job handles and IJob. Jobs run at once when scheduled, so a handle is
// always complete.
namespace Unity.Jobs
{
    public partial struct JobHandle
    {
        public void Complete()
        {
        }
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
    }
}
