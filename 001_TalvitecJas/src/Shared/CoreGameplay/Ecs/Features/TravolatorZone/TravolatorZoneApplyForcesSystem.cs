/*
 * Each frame, for every locally controlled physics entity with a view, collects the push vectors
 * of the zones that contain it and match its grounded or airborne state. Only zones at the highest
 * priority found are kept. The vectors are appended to the entity's external-forces component, and
 * the entity is flagged as under external forces. Entities outside every zone get nothing written
 * and nothing removed here.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone
{
    public class TravolatorZoneApplyForcesSystem : IExecuteSystem
    {
        /// <summary>
        /// Vertical tolerance for the inside test, so an entity resting within 0.1 of the collider
        /// surface still counts as inside.
        /// </summary>
        private const float MaxDeltaY = 0.1f;

        private readonly IGroup<ClientEntity> _accelerationZones;
        private readonly IGroup<ClientEntity> _physicsLocalEntities;

        /// <summary>
        /// Shared across entities and cleared per entity so that no list is allocated each frame.
        /// </summary>
        private readonly List<Vector3> _reusableAccelerationForces = new List<Vector3>();

        public TravolatorZoneApplyForcesSystem(Contexts contexts)
        {
            _accelerationZones = contexts.client.GetGroup(ClientMatcher.TravolatorZone);
            _physicsLocalEntities = contexts.client.GetGroup(ClientMatcher.AllOf(
                ClientMatcher.LocalControl,
                ClientMatcher.View,
                ClientMatcher.PhysicsMoveBehaviourCollection)
            );
        }

        public void Execute()
        {
            if (_accelerationZones.count == 0)
            {
                return;
            }

            if (_physicsLocalEntities.count == 0)
            {
                return;
            }

            var accelerations = _reusableAccelerationForces;
            foreach (var entity in _physicsLocalEntities)
            {
                var position = entity.position.value;
                // Stays empty until a zone actually containing the entity is found, so zones that
                // are skipped do not set the priority bar.
                var maxAccelerationPriority = Maybe<int>.None;
                var grounded = entity.hasGrounded;
                accelerations.Clear();
                foreach (var zoneEntity in _accelerationZones)
                {
                    var zone = zoneEntity.travolatorZone.zoneView;
                    // Grounded entities use groundForce zones and airborne ones use airForce
                    // zones.
                    var applyZone = (zone.groundForce && grounded) || 
                                    (zone.airForce && !grounded);

                    if (applyZone == false)
                    {
                        continue;
                    }
                    if (maxAccelerationPriority.TryGet(out var maxPriority))
                    {
                        // Zones below the highest priority of the zones that contain the entity are skipped.
                        if (maxPriority > zone.priority)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        maxPriority = zone.priority;
                    }

                    // ClosestPoint returns the position itself when it lies inside the collider,
                    // so matching lateral coordinates mean the entity is within the zone's
                    // footprint.
                    var closestPointOnBounds = zone.bounds.ClosestPoint(position);
                    var lateralDistance = closestPointOnBounds.ToLateral();
                    var deltaY = closestPointOnBounds.y;
                        
                    // The lateral match uses AlmostEqual's default tolerance, while the height may
                    // differ by up to MaxDeltaY.
                    var objectInside = lateralDistance.AlmostEqual(position.ToLateral()) && deltaY.AlmostEqual(position.y, MaxDeltaY);
                    if (!objectInside)
                    {
                        continue;
                    }

                    // Equal priority adds to the list. Example: inside zones of priority 1, 2 and
                    // 2 in that order leave only the two priority-2 vectors.
                    if (maxPriority == zone.priority)
                    {
                        maxAccelerationPriority = Maybe<int>.Some(maxPriority);
                        accelerations.Add(zone.forceDirection.forward * zone.speed);
                    }
                    else
                    {
                        // A higher-priority zone discards everything collected at lower priority
                        // before adding its own vector.
                        maxAccelerationPriority = Maybe<int>.Some(zone.priority);
                        accelerations.Clear();
                        accelerations.Add(zone.forceDirection.forward * zone.speed);
                    }
                }

                if (accelerations.Count != 0)
                {
                    // The lambda sets up the component with an empty force list and no speed cap.
                    var externalForceComponents = entity.GetOrAdd<PhysicsExternalForces>(x =>
                    {
                        x.forces.Clear();
                        x.maxLateralSpeed = Maybe<float>.None;
                    });

                    externalForceComponents.forces.AddRange(accelerations);
                    // The zone vectors are appended, and any lateral speed cap is cleared for this
                    // entity.
                    externalForceComponents.maxLateralSpeed = Maybe<float>.None;
                    entity.isPhysicsUnderExternalForces = true;
                }
            }
        }
    }
}
