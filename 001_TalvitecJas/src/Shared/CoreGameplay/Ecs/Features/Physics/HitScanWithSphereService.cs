/*
 * Sphere cast version of the batched hit scan service. ScheduleSpherecast fills a
 * SpherecastCommand in the staging slot and returns its handle, and batches run through
 * SpherecastCommand.ScheduleBatch.
 */
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public class HitScanWithSphereService: HitScanService<SpherecastCommand>
    {
        public HitScanWithSphereService(
            int maxBatchSize,
            int minCommandsPerJob
        ): base(maxBatchSize, minCommandsPerJob)
        {
        }

        public HitScanHandle ScheduleSpherecast(
            Vector3 origin,
            float radius,
            Vector3 direction,
            float maxDistance,
            int layerMask
        )
        {
            // Every value passed to the empty command's constructor is overwritten here, so values
            // left in the slot from an earlier cast do not carry into this one.
            ref var command = ref RegisterCommand();
            command.origin = origin;
            command.radius = radius;
            command.direction = direction;
            command.distance = maxDistance;
            command.layerMask = layerMask;
            return ScheduleCurrentCommand();
        }

        protected override SpherecastCommand CreateNewEmptyCommand()
        {
            // Staging slots start with a zero origin, radius and direction, the largest float
            // distance and a fixed layer mask.
            return new SpherecastCommand(Vector3.zero, 0, Vector3.zero, float.MaxValue, -5);
        }

        protected override JobHandle ScheduleJob(
            NativeArray<SpherecastCommand> commands,
            NativeArray<RaycastHit> hits,
            int minCommandsPerJob
        )
        {
            return SpherecastCommand.ScheduleBatch(commands, hits, minCommandsPerJob);
        }
    }
}
