/*
 * Wrapper that owns one ray cast batching service and one sphere cast batching service, each with
 * its own maximum batch size and a shared minimum number of commands per job. Scheduling calls go
 * straight to the matching service, ExecuteScheduledCastsAsync schedules whatever each service has
 * staged, and Dispose frees both services.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public sealed class HitScansService: IDisposable
    {
        private readonly HitScanWithRayService _hitScanWithRayService;
        private readonly HitScanWithSphereService _hitScanWithSphereService;

        public HitScansService(
            int maxLineCastsBatchSize,
            int maxSphereCastsBatchSize,
            int minCommandsPerJob
        )
        {
            _hitScanWithRayService = new HitScanWithRayService(maxLineCastsBatchSize, minCommandsPerJob);
            _hitScanWithSphereService = new HitScanWithSphereService(maxSphereCastsBatchSize, minCommandsPerJob);
        }

        public HitScanHandle ScheduleRaycast(
            Vector3 from,
            Vector3 direction,
            float distance,
            int layerMask
        )
        {
            return _hitScanWithRayService.ScheduleRaycast(
                from,
                direction,
                distance,
                layerMask
            );
        }

        public HitScanHandle ScheduleSpherecast(
            Vector3 origin,
            float radius,
            Vector3 direction,
            float maxDistance,
            int layerMask
        )
        {
            return _hitScanWithSphereService.ScheduleSpherecast(
                origin,
                radius,
                direction,
                maxDistance,
                layerMask 
            );
        }

        public void ExecuteScheduledCastsAsync()
        {
            // Casts stay staged until their batch fills or this method runs, so until then a
            // handle from a partly filled batch reports that it is not completed.
            _hitScanWithRayService.ExecuteScheduledRaycastsAsync();
            _hitScanWithSphereService.ExecuteScheduledRaycastsAsync();
        }
        
        public void Dispose()
        {
            // Disposing waits for running jobs and frees their native arrays, so handles must not
            // be read afterwards.
            _hitScanWithRayService.Dispose();
            _hitScanWithSphereService.Dispose(); 
        }
    }
}
