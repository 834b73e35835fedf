// Stand-in for Unity.Jobs.JobHandle: a scheduled job. Jobs run at once when scheduled here, so a handle is always complete.
namespace Unity.Jobs
{
    public struct JobHandle
    {
        public bool IsCompleted => true;

        public void Complete() { }
    }
}
