/*
 * Schedules the raycasts that decide what each visibility tracker can see. Each frame it adds the
 * elapsed time to every tracker's VisibilityCheckTime. Among trackers that have waited at least
 * 0.1 s, it picks the two that have waited longest. For each picked tracker it casts rays toward
 * visibility members and writes them into VisibilityCheckComponent, which
 * ProcessVisibilityCheckSystem reads later. Trackers controlled by the local player cast from
 * their sight, or else their view pivot, to every pivot of each member. Other trackers cast from
 * their view pivot to the first pivot only.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using UnityEngine.Serialization;
using ILog = Talvitec.Jas.Shared.Logging.ILog;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    public class ScheduleVisibilityCheckSystem : IExecuteSystem
    {
        /// <summary>
        /// Initial capacity of a tracker's check list. The list is created once per component and
        /// then reused.
        /// </summary>
        private const int InitialChecksListCapacity = 150;
        private const float MinTimeBetweenChecksSeconds = 0.1f;
        private const int MaxEntitiesToCheckPerFrame = 2;

        private static readonly ILog Log = LogManager.CreateLog<ScheduleVisibilityCheckSystem>();

        private readonly Contexts _contexts;
        private readonly HitScansService _hitScansService;
        private readonly ITimeService _timeService;
        private readonly IGroup<ClientEntity> _visibilityMembers;
        private readonly IGroup<ClientEntity> _visibilityTrackers;
        private readonly List<ClientEntity> _entitiesForProcessing = new List<ClientEntity>(10);
        /// <summary>
        /// _holdTime[i] holds the wait time of _entitiesForProcessing[i], so the code can decide
        /// which slot a tracker that waited longer should replace.
        /// </summary>
        private readonly float[] _holdTime = new float[2];

        public ScheduleVisibilityCheckSystem(Contexts contexts, HitScansService hitScansService,
            ITimeService timeService)
        {
            _contexts = contexts;
            _hitScansService = hitScansService;
            _timeService = timeService;

            _visibilityMembers = _contexts.client.GetGroup(ClientMatcher
                .AllOf(
                    ClientMatcher.VisibilityMember,
                    ClientMatcher.EntityIdentity,
                    ClientMatcher.View));

            _visibilityTrackers = _contexts.client.GetGroup(ClientMatcher
                .AllOf(
                    ClientMatcher.VisibilityTracker,
                    ClientMatcher.OwnerId));
        }

        public void Execute()
        {
            // ProcessTracker needs the local player's id, so nothing is scheduled until the local
            // player exists.
            if (!_contexts.client.hasLocalPlayer)
            {
                return;
            }

            _entitiesForProcessing.Clear();
            var delta = _timeService.TimeSinceLastFrameSeconds;
            foreach (var trackerEntity in _visibilityTrackers)
            {
                if (!trackerEntity.hasVisibilityCheckTime)
                {
                    // A new tracker starts at zero and is not checked until its accumulated time
                    // reaches 0.1 s.
                    trackerEntity.AddVisibilityCheckTime(0f);
                }
                
                var time = trackerEntity.visibilityCheckTime;
                time.timeSinceLastCheck += delta;

                if (time.timeSinceLastCheck < MinTimeBetweenChecksSeconds)
                {
                    continue;
                }

                // The two slots are filled first. After that, a tracker replaces the slot with the
                // shorter wait only if it has waited strictly longer. For example, waits of 0.3,
                // 0.5 and then 0.4 give {0.3, 0.5}, then 0.4 replaces slot 0 to give {0.4, 0.5}.
                // Trackers that are not picked keep accumulating time, so they win on a later
                // frame.
                if (_entitiesForProcessing.Count < 2)
                {
                    _holdTime[_entitiesForProcessing.Count] = time.timeSinceLastCheck;
                    _entitiesForProcessing.Add(trackerEntity);
                }
                else
                {
                    float chosenEntityValue;
                    int chosenEntityIndex;
                    // When both waits are equal, slot 1 is the one offered for replacement.
                    if (_holdTime[0] < _holdTime[1])
                    {
                        chosenEntityValue = _holdTime[0];
                        chosenEntityIndex = 0;
                    }
                    else
                    {
                        chosenEntityValue = _holdTime[1];
                        chosenEntityIndex = 1;
                    }

                    if (time.timeSinceLastCheck > chosenEntityValue)
                    {
                        _holdTime[chosenEntityIndex] = time.timeSinceLastCheck;
                        _entitiesForProcessing[chosenEntityIndex] = trackerEntity;
                    }
                }
            }
            
            var localPlayerId = _contexts.client.localPlayer.Id;
            foreach (var trackerEntity in _entitiesForProcessing)
            {
                var tracker = trackerEntity.visibilityTracker;
                var id = trackerEntity.ownerId.Value;
                var actorEntity = _contexts.server.GetEntityWithActor(id);
                // A tracker whose owner actor is missing is logged and skipped. Its timer is not
                // reset, so it stays a candidate next frame.
                if (actorEntity == null)
                {
                    Log.Error($"Actor not found (entity={_contexts.client.DumpSignificantEntity(trackerEntity)})");
                    continue;
                }

                ProcessTracker(trackerEntity, localPlayerId, tracker);
                // The reset comes after scheduling, so this tracker waits at least another 0.1 s
                // before it can be picked again.
                trackerEntity.visibilityCheckTime.timeSinceLastCheck = 0;
            }
        }

        private void ProcessTracker(
            ClientEntity trackerEntity,
            CcgActorId localPlayerId,
            VisibilityTrackerComponent tracker)
        {
            var isMine = trackerEntity.ControlledBy(_contexts, localPlayerId);
            var hasSightComponent = trackerEntity.hasSight;
            // Own trackers start from the sight transform if they have one, else from the view
            // pivot. checkPoint is always the view pivot and is used for other trackers.
            Vector3 startCast = hasSightComponent 
                ? trackerEntity.sight.transform.position
                : tracker.view.Pivot.position;
            var checkPoint = trackerEntity.visibilityTracker.view.Pivot.position;

            // The callback creates the list on first use with the initial capacity and clears it,
            // so the batch holds only this round's casts.
            var checkComponent = trackerEntity.GetOrAdd<VisibilityCheckComponent>(static component =>
            {
                if (component.checks == null)
                {
                    component.checks = new(InitialChecksListCapacity);
                }
                
                component.checks.Clear();
            });
            // updated tells ProcessVisibilityCheckSystem that a batch was scheduled. This matters
            // when no member qualifies and the list stays empty.
            checkComponent.updated = true;
            
            var visibilityMembers = _visibilityMembers;
            foreach (var visibilityMemberEntity in visibilityMembers)
            {
                var visibilityMemberEntityId = visibilityMemberEntity.entityIdentity.value;
                var visibilityMemberEntityPivots = visibilityMemberEntity.visibilityMember.view.Pivots;
                var serverMemberEntity = _contexts.server.GetEntityWithEntityIdentity(visibilityMemberEntityId);
                // Skips members with no server entity, members flagged invisible on the server,
                // and the tracker itself.
                if (serverMemberEntity == null
                    || serverMemberEntity.isInvisible
                    || trackerEntity == visibilityMemberEntity)
                {
                    continue;
                }

                // An optional restriction, such as VisibilityTrackerRestrictionByRadius, can rule
                // out a member before any ray is cast.
                if (trackerEntity.hasVisibilityTrackerRestriction
                    && !trackerEntity.visibilityTrackerRestriction.restriction.TrackVisibilityOf(
                        _contexts,
                        trackerEntity,
                        visibilityMemberEntityPivots))
                {
                    continue;
                }

                // An own tracker casts one ray per pivot, so a member with 3 pivots costs 3 rays
                // with indexes 0 to 2. Other trackers cost one ray, to pivot 0.
                if (isMine)
                {
                    for (int i = 0; i < visibilityMemberEntityPivots.Count; i++)
                    {
                        var pivot = visibilityMemberEntityPivots[i];
                        ScheduleCast(checkComponent, startCast, pivot, visibilityMemberEntityId, i);
                    }
                }
                else
                {
                    const int firstPivotIndex = 0;
                    var pivot = visibilityMemberEntityPivots[firstPivotIndex];
                    ScheduleCast(checkComponent, checkPoint, pivot, visibilityMemberEntityId, firstPivotIndex);
                }
            }
        }

        /// <summary>
        /// Ray length equals the distance to the pivot, so only obstacles between the start and the
        /// pivot count. For example, casting from (0,0,0) to (3,4,0) gives distance 5 and direction
        /// (0.6,0.8,0). Start, direction and distance are stored for debug drawing. The handle is
        /// what ProcessVisibilityCheckSystem polls and releases.
        /// </summary>
        private void ScheduleCast(
            VisibilityCheckComponent checkComponent,
            Vector3 fromPosition,
            VisibilityPivot pivot,
            CcgEntityId targetId,
            int pivotIndex)
        {
            var direction = pivot.pivot.position - fromPosition;
            var distance = direction.magnitude;
            direction.Normalize();
            var hitScanHandle = _hitScansService.ScheduleRaycast(fromPosition, direction, distance, 1);

            // Add returns a reference to a new slot, so the struct is filled in place.
            ref var data = ref checkComponent.checks.Add();
            data.checkTargetId = targetId;
            data.pivotIndex = pivotIndex;
            data.pivot = pivot;
            data.startCastPoint = fromPosition;
            data.direction = direction;
            data.castDistance = distance;
            data.handler = hitScanHandle;
        }
    }
}
