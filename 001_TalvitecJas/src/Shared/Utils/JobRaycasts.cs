/*
 * Runs batches of raycasts or spherecasts through Unity's job system and copies every result slot
 * into a caller's list. Each call builds a command array from the request structs, schedules one
 * batch and blocks on Complete. It then copies the results and disposes both native arrays before
 * returning.
 */
using System.Collections.Generic;
using Unity.Collections;
using UnityEngine;

namespace Talvitec.Jas.Shared.Utils
{
    public static class JobRaycasts
    {
        public struct RaycastRequestInfo
        {
            public readonly Vector3 Origin;
            public readonly Vector3 Direction;
            public readonly float   Distance;
            public readonly int     Mask;
            public readonly float 	Radius;

            /// <summary>
            /// Leaves Radius at 0; Raycast never reads it, while Spherecast given this form casts a
            /// sphere of radius 0.
            /// </summary>
            public RaycastRequestInfo(Vector3 origin, Vector3 direction, float distance, int mask)
            {
                this.Origin = origin;
                this.Direction = direction;
                this.Distance = distance;
                this.Mask = mask;
                this.Radius = 0;
            }
        
            public RaycastRequestInfo(Vector3 origin, Vector3 direction, float distance, int mask, float radius)
            {
                this.Origin = origin;
                this.Direction = direction;
                this.Distance = distance;
                this.Mask = mask;
                this.Radius = radius;
            }
        }

        /// <summary>
        /// Passed as the minimum number of commands per job, so the scheduler splits the batch into
        /// chunks of at least 2 commands.
        /// </summary>
        private const int MinCommandsPerJob = 2;

        public static void Raycast(RaycastRequestInfo[] requestInfos,
                                   int maxHitsPerRequest,
                                   List<RaycastHit> outHits)
        {
            // UninitializedMemory skips zeroing because the loop below writes every slot.
            var commands = new NativeArray<RaycastCommand>(requestInfos.Length, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);
            for (var i = 0; i < requestInfos.Length; ++i) {
                commands[i] = new RaycastCommand(
                    requestInfos[i].Origin,
                    requestInfos[i].Direction,
                    requestInfos[i].Distance,
                    requestInfos[i].Mask,
                    maxHitsPerRequest);
            }

            // Each request owns maxHitsPerRequest consecutive slots, with request i starting at i
            // * maxHitsPerRequest. Example: 3 requests with 4 max hits give 12 slots, and all 12
            // are copied, including slots that got no hit.
            var hits = new NativeArray<RaycastHit>(requestInfos.Length * maxHitsPerRequest, Allocator.TempJob);
            var batchJob = RaycastCommand.ScheduleBatch(commands, hits, MinCommandsPerJob);
            // Complete blocks the calling thread until the batch finishes, so the results can be
            // read right after.
            batchJob.Complete();
            foreach (var hit in hits) {
                outHits.Add(hit);
            }

            commands.Dispose();
            hits.Dispose();
        }
    
        public static void Spherecast(RaycastRequestInfo[] requestInfos, List<RaycastHit> outHits)
        {
            var commands = new NativeArray<SpherecastCommand>(requestInfos.Length, Allocator.TempJob, NativeArrayOptions.UninitializedMemory);
            for (var i = 0; i < requestInfos.Length; ++i) {
                commands[i] = new SpherecastCommand(
                    requestInfos[i].Origin,
                    requestInfos[i].Radius,
                    requestInfos[i].Direction,
                    requestInfos[i].Distance,
                    requestInfos[i].Mask);
            }

            // One slot per request, so outHits gains exactly requestInfos.Length entries in
            // request order.
            var hits = new NativeArray<RaycastHit>(requestInfos.Length, Allocator.TempJob);
            var batchJob = SpherecastCommand.ScheduleBatch(commands, hits, MinCommandsPerJob);
            batchJob.Complete();
            foreach (var hit in hits) {
                outHits.Add(hit);
            }

            commands.Dispose();
            hits.Dispose();
        }
    }
}
