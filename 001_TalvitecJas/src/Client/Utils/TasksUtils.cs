/*
 * Lets a coroutine wait for a Task by yielding one frame at a time until the task completes,
 * faults or is canceled. Exceptions are not rethrown.
 */
using System.Collections;
using System.Threading.Tasks;

namespace Talvitec.Jas.Client.Utils
{
    public static class TasksUtils
    {
        public static IEnumerator WaitWithCoroutine(this Task task)
        {
            while (!task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                yield return null;
            }
        }
    }
}
