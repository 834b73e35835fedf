/*
 * Ray cast version of the batched hit scan service. ScheduleRaycast fills a RaycastCommand in the
 * staging slot and returns its handle, and batches run through RaycastCommand.ScheduleBatch.
 */
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public sealed class HitScanWithRayService: HitScanService<RaycastCommand>
    {
        public HitScanWithRayService(
            int maxBatchSize,
            int minCommandsPerJob
        ): base(maxBatchSize, minCommandsPerJob)
        {
        }

        public HitScanHandle ScheduleRaycast(
            Vector3 from,
            Vector3 direction,
            float distance,
            int layerMask
        )
        {
            ref var raycastCommand = ref RegisterCommand();
            raycastCommand.from = from;
            raycastCommand.direction = direction; 
            raycastCommand.distance = distance;
            raycastCommand.layerMask = layerMask;
            // One hit per command keeps the hit array the same length as the command array, so a
            // handle's index maps straight to its result.
            raycastCommand.maxHits = 1;
            return ScheduleCurrentCommand();
        }

        protected override RaycastCommand CreateNewEmptyCommand()
        {
            return default;
        }

        protected override JobHandle ScheduleJob(
            NativeArray<RaycastCommand> commands,
            NativeArray<RaycastHit> hits,
            int minCommandsPerJob
        )
        {
            return RaycastCommand.ScheduleBatch(commands, hits, minCommandsPerJob, default);
        }
    }
}
