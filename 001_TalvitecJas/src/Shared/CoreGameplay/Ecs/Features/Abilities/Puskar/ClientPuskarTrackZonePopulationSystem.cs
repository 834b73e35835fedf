/*
 * Each frame, rebuilds on this client which targets stand inside each Puskar ability's damage zone
 * with a clear line from its pivot. Reset empties the local player's zone beholder for every
 * Puskar ability and clears the pending-raycast state. ScheduleRaycasts pairs each active ability
 * with the living targets, drops missing, non-damageable, positionless, same-team and out-of-zone
 * ones, and queues a ray from the zone pivot to each target that is left. RegisterTargetsInZones
 * runs the queued rays as one batched job and registers each target whose ray hit nothing. A
 * persistent native buffer carries the rays between these steps, and Dispose releases it.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using Talvitec.Jas.Shared.Hierarchy;
using Unity.Jobs;
using UnityEngine;
using static Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.PhysicsUtils;
using Vector3 = UnityEngine.Vector3;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class ClientPuskarTrackZonePopulationSystem : 
        Entitas.IExecuteSystem, 
        System.IDisposable
    {
        /// <summary>
        /// Layer mask for every raycast this system schedules; a collider on these layers between a
        /// zone pivot and a target blocks that target from being registered.
        /// </summary>
        private const int HitMask = 1025;
        
        private readonly Contexts _contexts;
        private readonly Entitas.IGroup<ServerEntity> _abilities;
        private readonly Entitas.IGroup<ServerEntity> _targets;
        /// <summary>
        /// Persistent buffer of pending raycasts, reused across frames. It starts with 100 slots,
        /// only grows (by doubling in ScheduleRaycast) and is freed in Dispose; in any frame only
        /// the first _scheduledRaycastsCount entries are valid.
        /// </summary>
        private Unity.Collections.NativeArray<RaycastCommand> _scheduledRaycasts;
        private int _scheduledRaycastsCount;
        /// <summary>
        /// _scheduledRaycastsTargets and _scheduledRaycastsZones run parallel to the raycast
        /// buffer: entry i of each belongs to raycast i, and RegisterTargetsInZones relies on this
        /// to map hit i back to a zone and target.
        /// </summary>
        private readonly System.Collections.Generic.List<CcgEntityId> _scheduledRaycastsTargets = new System.Collections.Generic.List<CcgEntityId>();
        private readonly System.Collections.Generic.List<CcgEntityId> _scheduledRaycastsZones = new System.Collections.Generic.List<CcgEntityId>();

        public ClientPuskarTrackZonePopulationSystem(Contexts contexts)
        {
            _contexts = contexts;
            _scheduledRaycasts = new Unity.Collections.NativeArray<RaycastCommand>(100, Unity.Collections.Allocator.Persistent);
            _abilities = contexts.server.GetGroup(ServerMatcher
                    .PuskarAbility);
            // Candidate targets are server entities with an identity and health that are not dead;
            // the remaining filters run per frame on their client counterparts.
            _targets = contexts.server.GetGroup(ServerMatcher
                .AllOf(
                    ServerMatcher.EntityIdentity, 
                    ServerMatcher.Health)
                .NoneOf(ServerMatcher.Dead));
        }

        public void Execute()
        {
            // Order matters: Reset empties last frame's zones and pending lists before new rays
            // are queued, and registration reads the lists that ScheduleRaycasts has just filled.
            Reset();
            ScheduleRaycasts();
            RegisterTargetsInZones();
        }

        private void ScheduleRaycasts()
        {
            if (_abilities.count == 0)
                return;

            foreach (var abilityEntity in _abilities)
            {
                // Inactive abilities queue no rays, but Reset has already cleared their zone, so
                // it stays empty.
                if (!abilityEntity.isActive)
                    continue;
                
                var zoneId = abilityEntity.entityIdentity.value;
                ServerEntity owner = _contexts.server.GetEntityWithActor(abilityEntity.ownerId.Value);
                
                ClientEntity zoneClientEntity = _contexts.client.GetEntityWithEntityIdentity(zoneId);
                // The zone centre comes from the client view's mount pivot, and the same point is
                // the start of every ray for this zone.
                Vector3 rootPosition = zoneClientEntity.mountPoint.pivot.position;
                
                float radius = abilityEntity.puskarAbility.actualZoneRadius.value;
                float height = abilityEntity.puskarAbility.zoneHeight.value;
                float sqrRadius = radius * radius;
                
                DrawDebugEffectiveRadius(rootPosition, radius, height);
                
                foreach (ServerEntity targetEntity in _targets)
                {
                    var targetId = targetEntity.entityIdentity.value;
                    
                    ClientEntity targetClientEntity = _contexts.client.GetEntityWithEntityIdentity(targetId);

                    if (targetClientEntity == null)
                        continue;
                    
                    if (!targetClientEntity.isPhysicalDamageAcceptor)
                        continue;

                    // A target needs a position, or both aim point components; below, the aim
                    // point provider is used whenever it is present, otherwise the position.
                    if (!targetClientEntity.hasPosition && !(targetClientEntity.hasAimPoint && targetClientEntity.hasAimPointProvider))
                        continue;

                    ServerEntity targetServerEntity = _contexts.server.GetEntityWithEntityIdentity(targetId);
                    ServerEntity targetOwner = _contexts.server.GetEntityWithActor(targetServerEntity.ownerId.Value);
                    
                    // Allies are skipped only when both owners have a team; if either owner lacks
                    // one, the target is treated as hostile.
                    if(owner.hasTeam && targetOwner.hasTeam && owner.team.value == targetOwner.team.value)
                        continue;
                    
                    Vector3 targetPosition = targetClientEntity.hasAimPointProvider
                        ? targetClientEntity.aimPointProvider.provider.GetAimPoint(index: default).position
                        : targetClientEntity.position.value;
                    
                    // The zone height is doubled before the cylinder test.
                    if (!targetPosition.IsPositionInCylinderZone(rootPosition, height * 2, sqrRadius)) // hack to decrease zone overlap
                        continue;
                    
                    ScheduleRaycast(zoneId, targetId, from: rootPosition, to: targetPosition);
                }
            }
        }

        private void RegisterTargetsInZones()
        {
            if (_scheduledRaycastsCount == 0)
                return;

            // Temporary job buffers sized to this frame's count; the using declarations dispose
            // them when the method returns, after Complete has finished the job.
            using var hits = new Unity.Collections.NativeArray<RaycastHit>(_scheduledRaycastsCount, Unity.Collections.Allocator.TempJob);
            using var command = new Unity.Collections.NativeArray<RaycastCommand>(_scheduledRaycastsCount, Unity.Collections.Allocator.TempJob);
            
            // Only the filled prefix is copied, so stale commands beyond _scheduledRaycastsCount
            // never run and hit i lines up with list entry i.
            Unity.Collections.NativeArray<RaycastCommand>.Copy(_scheduledRaycasts, command, _scheduledRaycastsCount);
            
            var handle = RaycastCommand.ScheduleBatch(command, hits, minCommandsPerJob: 2);
            // Blocks until every raycast has finished; hits must not be read before this.
            handle.Complete();

            ClientEntity localPlayer = _contexts.client.GetEntityWithActor(_contexts.client.localPlayer.Id);

            for (int i = 0; i < hits.Length; i++)
            {
                // A null collider means nothing on HitMask lay between pivot and target, so only
                // unobstructed targets are registered in the zone.
                if (hits[i].collider != null) 
                    continue;
                
                CcgEntityId zoneId = _scheduledRaycastsZones[i];
                CcgEntityId targetId = _scheduledRaycastsTargets[i];

                DamageZoneBeholderCompanion.RegisterEntityInZone(localPlayer.zoneBeholder, zoneId, targetId);
                DrawDebugAffectedTargets(targetId);
            }
        }

        private void Reset()
        {
            _scheduledRaycastsCount = 0;
            _scheduledRaycastsTargets.Clear();
            _scheduledRaycastsZones.Clear();

            if (_abilities.count == 0)
                return;

            ClientEntity localPlayer = _contexts.client.GetEntityWithActor(_contexts.client.localPlayer.Id);
            
            // Every Puskar ability's zone is cleared, active or not, so zone membership is rebuilt
            // from scratch on each Execute.
            foreach (ServerEntity abilityEntity in _abilities)
                DamageZoneBeholderCompanion.ClearZone(localPlayer.zoneBeholder, abilityEntity.entityIdentity.value);
        }

        private void ScheduleRaycast(CcgEntityId zoneId, CcgEntityId targetId, Vector3 from, Vector3 to)
        {
            int idx = _scheduledRaycastsCount;
            _scheduledRaycastsCount++;
            
            // Growth happens one slot past capacity, so doubling once always makes room. For
            // example, the 101st ray doubles 100 slots to 200 and copies the existing 100 before
            // writing index 100.
            if (_scheduledRaycastsCount > _scheduledRaycasts.Length)
            {
                int newLength = _scheduledRaycasts.Length * 2;
                var updated = new Unity.Collections.NativeArray<RaycastCommand>(newLength, Unity.Collections.Allocator.Persistent);
                Unity.Collections.NativeArray<RaycastCommand>.Copy(_scheduledRaycasts, updated, _scheduledRaycasts.Length);
                _scheduledRaycasts.Dispose();
                _scheduledRaycasts = updated;
            }
            
            // The ray points from the zone pivot toward the target and stops at the target's
            // distance, so colliders beyond the target cannot block it.
            Vector3 direction = to - from;
            Vector3 normalizedDirection = direction.normalized;
            float distance = direction.magnitude;
            
            _scheduledRaycasts[idx] = new RaycastCommand(from, normalizedDirection, distance, layerMask: HitMask);
            _scheduledRaycastsTargets.Add(targetId);
            _scheduledRaycastsZones.Add(zoneId);
        }
        
        private void DrawDebugEffectiveRadius(Vector3 center, float radius, float height)
        {
        }

        private void DrawDebugAffectedTargets(CcgEntityId targetId)
        {
        }

        public void Dispose()
        {
            // Releases the persistent raycast buffer; Execute must not run after this.
            _scheduledRaycasts.Dispose();
        }
    }
}
