// Stand-in for Firebase.Extensions.TaskExtension: runs a task's continuation on the main (Unity) thread.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        /// <summary>
        /// The continuation goes to the calling thread's synchronization context when it has one;
        /// otherwise it runs on the thread that completes the task.
        /// </summary>
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            var scheduler = SynchronizationContext.Current != null
                ? TaskScheduler.FromCurrentSynchronizationContext()
                : TaskScheduler.Default;
            return task.ContinueWith(continuation, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, scheduler);
        }
    }
}
