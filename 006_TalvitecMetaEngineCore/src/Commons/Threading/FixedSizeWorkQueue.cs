/*
 * Runs submitted functions on a fixed set of dedicated worker threads through one shared FIFO
 * queue guarded by a single lock, returning each result as a Task. Execute rejects work when the
 * queue is shut down or full, and wraps each function so it is dropped if it waited too long.
 * Workers dequeue under the lock, run actions outside it and sleep on the lock's monitor when
 * idle. Shutdown stops new work, wakes every worker and waits until the queue is drained and all
 * threads have exited.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Talvitec.Meta.Engine.Core.Commons.Threading
{
    public sealed class FixedSizeWorkQueue : IWorkQueue
    {
        private readonly object _syncRoot = new object();
        private readonly Thread[] _threads;
        private readonly Queue<Action> _queue = new Queue<Action>();

        private readonly int _maxActionsInQueue;
        private readonly TimeSpan _maxTimeInQueue;
        /// <summary>
        /// Set by Shutdown and read both inside and outside the lock, so volatile makes the change
        /// visible to every worker and caller.
        /// </summary>
        private volatile bool _shutdown;

        public FixedSizeWorkQueue(
            string name,
            int threadsCount,
            int maxActionsInQueue,
            TimeSpan maxTimeInQueue
        )
        {
            _maxActionsInQueue = maxActionsInQueue;
            _maxTimeInQueue = maxTimeInQueue;

            _threads = new Thread[threadsCount];
            for (var i = 0; i < threadsCount; i++)
            {
                // Workers are foreground threads named like "name_0000", so the process keeps
                // running until Shutdown lets them exit.
                var thread = new Thread(ProcessQueue)
                {
                    Name = $"{name}_{i:0000}",
                    Priority = ThreadPriority.Normal,
                    IsBackground = false,
                };
                thread.Start();
                _threads[i] = thread;
            }
        }

        public void Shutdown()
        {
            // The flag is set before pulsing so woken workers see it, and the Join calls block
            // until every worker has emptied the queue and returned.
            _shutdown = true;
            lock (_syncRoot) Monitor.PulseAll(_syncRoot);

            foreach (var thread in _threads)
            {
                thread.Join();
            }
        }

        public Task<T> Execute<T>(Func<T> action)
        {

            Stopwatch timeInQueue;
            TaskCompletionSource<T> tsc;
            
            lock (_syncRoot)
            {
                if (_shutdown)
                {
                    return Task.FromException<T>(new InfrastructureException("The work queue has been shut down."));
                }

                // The count is checked under the same lock as Enqueue, so it never exceeds the
                // limit; a limit of 0 rejects every call.
                if (_queue.Count == _maxActionsInQueue)
                {
                    return Task.FromException<T>(new InfrastructureException("Max limit of actions in queue was reached."));
                }
                
                // The clock starts at enqueue time, so the wait checked later covers only time
                // spent queued, not time spent running.
                timeInQueue = Stopwatch.StartNew();
                tsc = new TaskCompletionSource<T>();

                Action f = () =>
                {
                    // Stale work is failed without running: with a 500 ms limit, an action
                    // dequeued after 600 ms gets an InfrastructureException and its function is
                    // never called.
                    if (timeInQueue.Elapsed >= _maxTimeInQueue)
                    {
                        tsc.SetException(
                            new InfrastructureException(
                                $"The action waited too long and was canceled (" +
                                $"time_in_queue={(int) timeInQueue.Elapsed.TotalMilliseconds}ms)"));
                        return;
                    }

                    // Errors from the function go into the task instead of escaping, so a failing
                    // action never ends its worker thread.
                    try
                    {
                        var result = action();
                        tsc.SetResult(result);
                    }
                    catch (Exception e)
                    {
                        tsc.SetException(e);
                    }
                };
                
                _queue.Enqueue(f);
                // Pulse wakes one waiting worker for each enqueued action.
                Monitor.Pulse(_syncRoot);
                return tsc.Task;
            }
        }

        private void ProcessQueue()
        {
            while (true)
            {
                Action action = null;
                lock (_syncRoot)
                {
                    // The queue is checked before the shutdown flag, so after Shutdown the workers
                    // still finish every queued action before exiting.
                    if (_queue.Count > 0) action = _queue.Dequeue();
                    else if (_shutdown) return;
                }

                if (action == null)
                {
                    lock (_syncRoot)
                    {
                        // The condition is checked again under a fresh lock, because an action or
                        // a shutdown may have arrived between the two lock blocks; waiting without
                        // the check could miss that pulse.
                        if (_queue.Count == 0 && !_shutdown) Monitor.Wait(_syncRoot);
                    }
                }
                else
                {
                    // The action runs outside the lock, so other workers can dequeue and callers
                    // can enqueue while it runs.
                    action();
                }
            }
        }
    }
}
