// Stands in for Unity's main-thread synchronization context: an await that began on the main thread resumes there,
// when the player loop runs the posted continuations once a frame.
using System.Collections.Concurrent;
using System;
using System.Threading;
using UnityEngine;

namespace UnityPlayer
{
    public sealed class MainThreadContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback Callback, object State)> _posted =
            new ConcurrentQueue<(SendOrPostCallback, object)>();

        private readonly int _mainThreadId = Thread.CurrentThread.ManagedThreadId;

        public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread.ManagedThreadId == _mainThreadId)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }
        }

        /// <summary>Runs the continuations posted so far (those they post in turn wait for the next frame).</summary>
        public void RunPosted()
        {
            for (var count = _posted.Count; count > 0 && _posted.TryDequeue(out var item); count--)
            {
                try
                {
                    item.Callback(item.State);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
