/*
 * Each frame, every client projectile that is neither disabled nor waiting on a scheduled hit scan
 * is advanced along its trajectory, and a ray or sphere cast is scheduled from its current
 * position to the new one. The new point is stored as ProjectileNextPosition and the cast handle
 * as ScheduledHitScan, and that component keeps the projectile out of the group while it is
 * present. A projectile in its creation frame is not moved; only an AoE projectile whose destroy
 * delay fits in the step is resolved at once with damage. Time carried on a TransferredTime
 * component is added to one step and then removed.
 */
using System.Collections.Generic;
using Cinemachine.Utility;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public class ProjectileClientScheduleHitScansSystem : IExecuteSystem {
        private static readonly ILog Log = LogManager.CreateLog<ProjectileClientScheduleHitScansSystem>();
        private readonly HitScansService _hitScansService;
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _projectiles;
        /// <summary>
        /// Buffer handed to IterateOver. AddScheduledHitScan makes an entity leave the group during
        /// the loop, so walking the live group directly would change it mid-iteration. It is reused
        /// across frames and emptied after each Execute.
        /// </summary>
        private readonly List<ClientEntity> _projectilesIterator;

        public ProjectileClientScheduleHitScansSystem(Contexts contexts, HitScansService hitScansService) {
            _contexts = contexts;
            _hitScansService = hitScansService;
            _projectilesIterator = new List<ClientEntity>();
            // The group excludes ScheduledHitScan, so a projectile is scheduled at most once until
            // that component is removed. It also excludes Disable, so disabled projectiles are
            // skipped entirely.
            _projectiles = contexts.client.GetGroup(
                ClientMatcher.AllOf(ClientMatcher.Projectile)
                    .NoneOf(ClientMatcher.ScheduledHitScan, ClientMatcher.Disable));
        }

        public void Execute() {
            // With nothing to handle, this skips both the loop and the buffer clear.
            if (_projectiles.count == 0)
                return;

            try {
                HandleProjectiles();
            } finally {
                // Clearing in finally means entity references from this frame are dropped even
                // when a handler throws, so the next Execute starts from an empty buffer.
                _projectilesIterator.Clear();
            }
        }

        private void HandleProjectiles() {
            var client = _contexts.client;
            // Delta and frame are read once, and every projectile in this run shares them.
            var systemTime = _contexts.client.systemTime;
            var dt = systemTime.Delta;
            var currentFrame = systemTime.Frame;
            foreach (var projectile in _projectiles.IterateOver(_projectilesIterator))
                HandleProjectile(projectile, currentFrame, dt, client);
        }

        private void HandleProjectile(ClientEntity projectile,
                                      uint currentFrame,
                                      float dt,
                                      ClientContext client) {
            // Carried time is added to a single step. For example, a delta of 0.016 plus 0.05
            // transferred gives a step of 0.066. Removing the component stops it from being added
            // again next frame.
            if (projectile.hasTransferredTime) {
                dt += projectile.transferredTime.seconds;
                projectile.RemoveTransferredTime();
            }

            // In the frame the projectile was created it gets no movement and no cast. It stays in
            // the group and is scheduled next frame, unless it is an AoE projectile due for
            // destruction within this step, which deals its damage immediately.
            if (projectile.hasClientCreateInfo && projectile.clientCreateInfo.frame == currentFrame) {
                if (ProjectileUtils.IsInstantDestroyableAoeProjectile(projectile, dt, out var aoeHitResolver)) {
                    ProjectileUtils.DestroyAoeProjectileWithDealDamage(_contexts, projectile, _hitScansService,
                        aoeHitResolver);
                }

                return;
            }

            // Projectiles without a trajectory component fall back to the shared DirectTrajectory
            // instance.
            var trajectory = projectile.hasProjectileTrajectory
                ? projectile.projectileTrajectory.Trajectory
                : DirectTrajectory.Instance;
            var projectileHitDescription = projectile.hitDescription.description;
            var prevPosition = projectile.position.value;
            // The trajectory proposes a point for this step's dt and reports whether it completed.
            // That point goes through RestrictMoveWithDistanceLifecycle before it is used.
            var newPosition = PhysicsUtils.RestrictMoveWithDistanceLifecycle(projectile, prevPosition,
                trajectory.Next(_contexts, projectile, dt, out var completed));
            // A NaN point would make the cast direction and distance meaningless. The projectile
            // is logged, destroyed immediately and gets no hit scan.
            if (newPosition.IsNaN()) {
                Log.Error($"Projectile position is NaN:{LogUtils.DumpSignificantEntity(client, projectile)}");
                projectile.DestroyImmediately();
                return;
            }

            // The trajectory's completed flag is stored in the component's orientationChanged
            // field. The position component itself is not moved here; only the next point is
            // recorded.
            projectile.ReplaceProjectileNextPosition(newPosition, completed);
            ScheduleHitScan(projectile, prevPosition, newPosition, projectileHitDescription);
        }

        private void ScheduleHitScan(ClientEntity projectile,
                                     UnityEngine.Vector3 prevPosition,
                                     UnityEngine.Vector3 newPosition,
                                     IHitDescription projectileHitDescription) {
            // Projectiles without a volume component are treated as infinitely thin and use a ray
            // cast.
            if (!projectile.hasProjectileVolume) {
                ScheduleLineCast(projectile, prevPosition, newPosition, projectileHitDescription);
                return;
            }

            ScheduleVolumedCast(projectile, prevPosition, newPosition, projectileHitDescription);
        }

        private void ScheduleVolumedCast(ClientEntity projectile,
                                         UnityEngine.Vector3 prevPosition,
                                         UnityEngine.Vector3 newPosition,
                                         IHitDescription projectileHitDescription) {
            var projectileVolume = projectile.projectileVolume.settings;
            var globalVolume = 0f;
            // When start and end volume differ by less than 0.01, the start value is used and
            // lifecycle progress is not read. Otherwise the radius is lerped by the curve value.
            // For example, start 0.2, end 0.6 and a curve result of 0.5 give 0.4.
            if (FloatUtils.AlmostEqual(projectileVolume.StartVolume, projectileVolume.EndVolume, 0.01f)) {
                globalVolume = projectileVolume.StartVolume;
            } else {
                var progress = projectile.projectileLifecycle.lifeCycle.Progress(projectile);
                globalVolume = UnityEngine.Mathf.Lerp(projectileVolume.StartVolume,
                    projectileVolume.EndVolume,
                    projectileVolume.VolumeCurve.Invoke(progress)
                );
            }

            // A radius below 0.01, for example a curve that shrinks to zero, falls back to a ray
            // cast along the same segment.
            if (FloatUtils.AlmostZero(globalVolume, 0.01f)) {
                ScheduleLineCast(projectile, prevPosition, newPosition, projectileHitDescription);
                return;
            }

            var diff = newPosition - prevPosition;
            var distance = diff.magnitude;
            // The sphere of radius globalVolume is swept from the previous point along the unit
            // direction for the full segment length, filtered by the description's CommonMask.
            var handle = _hitScansService.ScheduleSpherecast(prevPosition, globalVolume, diff.normalized, distance,
                projectileHitDescription.CommonMask);
            // Add, not Replace, is correct because the group only holds projectiles without this
            // component. This call also removes the projectile from the group.
            projectile.AddScheduledHitScan(handle);
        }

        private void ScheduleLineCast(ClientEntity projectile,
                                      UnityEngine.Vector3 prevPosition,
                                      UnityEngine.Vector3 newPosition,
                                      IHitDescription projectileHitDescription) {
            // For a zero-length move, Unity's normalized returns the zero vector and the cast
            // distance is 0.
            var posDiff = newPosition - prevPosition;
            var handle = _hitScansService.ScheduleRaycast(prevPosition, posDiff.normalized, posDiff.magnitude,
                projectileHitDescription.CommonMask);
            projectile.AddScheduledHitScan(handle);
        }
    }
}
