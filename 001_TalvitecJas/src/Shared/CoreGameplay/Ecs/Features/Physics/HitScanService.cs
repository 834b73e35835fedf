/*
 * Collects physics cast commands of one type, runs them in batches as Unity jobs, and hands out
 * handles for reading and releasing each result. A caller gets a ref to a staging slot from
 * RegisterCommand, fills it, and then calls ScheduleCurrentCommand to get a handle. The staged
 * commands are copied into a Batch and scheduled when they reach the maximum batch size or when
 * ExecuteScheduledRaycastsAsync runs. A batch returns to the shared pool only once all of its
 * results have been released, and every batch ever created stays listed so that Dispose can free
 * native memory.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Collections;
using Talvitec.Jas.Shared.Logging;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public abstract class HitScanService<TCommand>: IDisposable where TCommand : struct
    {
        private static readonly ILog Log = LogManager.CreateLog<HitScanService<TCommand>>();
        private readonly int _maxBatchSize;
        private readonly int _minCommandsPerJob;

        private readonly CollectionOfStructs<TCommand> _raycasts;
        private readonly List<Batch> _allBatches = new List<Batch>();
        private readonly Stack<Batch> _batchesPool;
        private Batch _currentBatch;

        protected HitScanService(int maxBatchSize, int minCommandsPerJob)
        {
            _maxBatchSize = maxBatchSize;
            _minCommandsPerJob = minCommandsPerJob;
            
            _raycasts = new CollectionOfStructs<TCommand>(_maxBatchSize);
            for (var i = 0; i < _maxBatchSize; i++)
            {
                _raycasts.entries[i] = CreateNewEmptyCommand();
            }

            _batchesPool = new Stack<Batch>();
            // Each new Batch adds itself to _allBatches, so that list grows to the largest number
            // of batches ever alive at once.
            _currentBatch = new Batch(_batchesPool, _allBatches);
        }

        protected abstract TCommand CreateNewEmptyCommand();

        protected abstract JobHandle ScheduleJob(
            NativeArray<TCommand> commands,
            NativeArray<RaycastHit> hits,
            int minCommandsPerJob
        );
        
        public void ExecuteScheduledRaycastsAsync()
        {
            ExecuteRaycastsOnJobAsync();
        }

        protected ref TCommand RegisterCommand()
        {
            return ref _raycasts.Add();
        }
        
        protected HitScanHandle ScheduleCurrentCommand()
        {
            var count = _raycasts.count;
            // The command just registered is the last one staged. Example: with maxBatchSize 4,
            // the fourth command gets index 3, and because a count of 4 reaches the limit the
            // batch is scheduled at once; the handle, built before that, points into the batch
            // just scheduled.
            var index = count - 1;
            var handle =  new HitScanHandle(index, _currentBatch, _currentBatch.Version);
            if (count >= _maxBatchSize)
            {
                ExecuteRaycastsOnJobAsync();
            }
            return handle;
        }

        private void ExecuteRaycastsOnJobAsync()
        {
            if (_raycasts.count == 0)
            {
                return;
            }

            _currentBatch.Schedule(_raycasts, _minCommandsPerJob, ScheduleJob);
            _currentBatch = GetBatchFromPull();
            _raycasts.Clear();
        }

        private Batch GetBatchFromPull()
        {
            if (_batchesPool.Count == 0)
            {
                return new Batch(_batchesPool, _allBatches);
            }
            else
            {
                return _batchesPool.Pop();
            }
        }

        public void Dispose()
        {
            // Batches whose native arrays are still allocated are reset, which waits for their
            // job; pooled batches were already reset when their last result was released.
            foreach (var batch in _allBatches)
            {
                batch.Dispose();
            }
        }

        /// <summary>
        /// One scheduled group of casts. It owns the native command and hit arrays, the job handle
        /// and a released flag for each index. Version rises on every reset, so handles from an
        /// earlier use compare lower and count as released.
        /// </summary>
        public class Batch: IHitScanBatch
        {
            private readonly Stack<Batch> _pool;

            private bool _isScheduled;
            private bool _isCompleted;

            private NativeArray<RaycastHit> _hits;
            private NativeArray<TCommand> _commands;
            private byte[] _releasedIndexes;
            private int _releasedIndexesCount;
            private JobHandle _job;
            private bool _isNativeArraysAllocated;

            public Batch(Stack<Batch> pool, ICollection<Batch> allBatches)
            {
                _pool = pool;
                allBatches.Add(this);
            }

            public int Version { get; private set; }
            
            public bool IsCompleted
            {
                get
                {
                    // Polls without blocking: once the job has finished it calls Complete to sync
                    // it, and later calls answer from the flag.
                    if (_isCompleted)
                    {
                        return true;
                    }

                    if (!_isScheduled)
                    {
                        return false;
                    }

                    if (!_job.IsCompleted)
                    {
                        return false;
                    }

                    Complete();
                    return true;
                }
            }

            public bool Complete()
            {
                if (!_isScheduled)
                {
                    return false;
                }

                if (_isCompleted)
                {
                    return true;
                }

                _isCompleted = true;
                _job.Complete();
                return true;
            }

            public void GetHit(int index, ref RaycastHit hit)
            {
                // Does not wait for the job, so the hit is only valid after Complete has run or
                // IsCompleted has returned true.
                hit = _hits[index];
            }

            public void Schedule(
                CollectionOfStructs<TCommand> raycastsCommands,
                int minCommandsPerJob,
                Func<NativeArray<TCommand>, NativeArray<RaycastHit>, int, JobHandle> scheduleJob
            )
            {
                var totalRaycasts = raycastsCommands.count;
                // Native arrays are allocated fresh at the exact command count on every schedule
                // and are disposed in Reset.
                _hits = new NativeArray<RaycastHit>(totalRaycasts, Allocator.Persistent);
                _commands = new NativeArray<TCommand>(totalRaycasts, Allocator.Persistent);
                _isNativeArraysAllocated = true;

                // The released-flag array is reused and only grows, so it can be longer than the
                // hit array.
                if (_releasedIndexes == null || _releasedIndexes.Length < totalRaycasts)
                {
                    _releasedIndexes = new byte[totalRaycasts];
                }
                for (var index = 0; index < totalRaycasts; index++)
                {
                    _commands[index] = raycastsCommands.entries[index];
                }

                _isScheduled = true;
                _job = scheduleJob.Invoke(_commands, _hits, minCommandsPerJob);
            }

            public void Release(int index, int version)
            {
                if (!_isScheduled)
                {
                    Log.Error("Unexpected attempt to release scan of not scheduled handler");
                    return;
                }

                // A lower version comes from a handle issued before this batch was recycled.
                if (version != Version)
                {
                    Log.Error("Unexpected attempt to release scan handler more then once");
                    return;
                }

                ref var released = ref _releasedIndexes[index];
                if (released == 0)
                {
                    released = 1;
                    _releasedIndexesCount++;
                }

                // Example: a batch of 3 hits released at 0, 2, 2, 1 counts 1, 2, 2, 3, and only
                // then resets and returns to the pool; the repeated 2 counts once.
                if (_releasedIndexesCount != _hits.Length)
                {
                    return;
                }
                
                Reset();
                _pool.Push(this);
            }

            public bool IsReleased(int index, int version)
            {
                // Older versions always count as released; for the current version the flag is
                // consulted only once the batch is scheduled.
                return version < Version || (_isScheduled && _releasedIndexes[index] == 1);
            }

            public void Dispose()
            {
                if (!_isNativeArraysAllocated)
                {
                    return;
                }
                Reset();
            }

            private void Reset()
            {
                // A job that was never completed is finished first, because its native arrays
                // cannot be disposed while it may still use them.
                if (!_isCompleted)
                {
                    _job.Complete();
                }
                _hits.Dispose();
                _commands.Dispose();

                _isNativeArraysAllocated = false;
                _isScheduled = false;
                _isCompleted = false;
                Version++;
                Array.Fill(_releasedIndexes, (byte) 0);
                _releasedIndexesCount = 0;
            }
        }
    }
}
