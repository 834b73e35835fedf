using System;
using System.Threading.Tasks;

namespace Talvitec.Meta.Engine.Core.Commons.Threading
{
    /// <summary>
    /// Runs actions off the caller's path; the task completes with the action's result.
    /// </summary>
    public interface IWorkQueue
    {
        Task<T> Execute<T>(Func<T> action);
    }
}
