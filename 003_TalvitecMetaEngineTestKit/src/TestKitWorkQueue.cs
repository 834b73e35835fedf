/*
 * Runs each action synchronously on the caller's thread and returns an already completed task.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Commons.Threading;


namespace Talvitec.Meta.Engine.TestKit
{
    public class TestKitWorkQueue : IWorkQueue
    {
        public Task<T> Execute<T>(Func<T> action) => Task.FromResult(action());
    }
}
