/*
 * Moves locally controlled entities by the sum of their external force vectors each frame,
 * treating that sum as a velocity. When a max lateral speed is set, the horizontal part of the sum
 * is capped. The position then advances by velocity times delta time, and the physics view is
 * refreshed from the entity. The velocity is not stored on the entity, and nothing moves for an
 * empty force list, a near-zero sum or a view without a physics controller.
 */
using Cinemachine.Utility;
using Entitas;
using Talvitec.Jas.Shared.Collections;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public class PhysicsMoveWithExternalForcesSystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<ClientEntity> _entities;
        
        public PhysicsMoveWithExternalForcesSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _entities = contexts.client.GetGroup(
                ClientMatcher.AllOf(
                    ClientMatcher.LocalControl,
                    ClientMatcher.View,
                    ClientMatcher.PhysicsExternalForces));
        }

        public void Execute()
        {
            if (_entities.count == 0)
            {
                return;
            }
            
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;
            foreach (var entity in _entities)
            {
                var component = entity.physicsExternalForces;
                if (component.forces.Count == 0)
                {
                    continue;
                }

                var velocity = Vector3.zero;
                foreach (var force in component.forces)
                {
                    velocity += force;
                }

                if (component.maxLateralSpeed.TryGet(out var maxLateralSpeed))
                {
                    var lateralVelocity = velocity.ToLateral();
                    var maxLateralSpeedSqr = maxLateralSpeed * maxLateralSpeed;
                    if (lateralVelocity.sqrMagnitude > maxLateralSpeedSqr)
                    {
                        // For example, forces (6,2,0) and (0,0,8) sum to (6,2,8). With a cap of 5,
                        // lateral (6,0,8) becomes (3,0,4), giving (3,2,4).
                        velocity = lateralVelocity.normalized * maxLateralSpeed +
                                   new Vector3(0, velocity.y, 0);
                    }
                }

                if (velocity.AlmostZero()
                    || entity.view.Controller is not IPhysicsViewController viewController)
                {
                    continue;
                }

                // Unlike PhysicsMoveSystem, the new position is not passed through
                // PhysicsUtils.MoveEntity; it is written directly and the view is then updated
                // from the entity.
                var newPosition = entity.position.value + velocity * deltaTime;
                entity.ReplacePosition(newPosition);

                viewController.UpdateViewWithDataFromEntity(false);
                PhysicsUtils.RestoreRootInternalStates(entity);
            }
        }
    }
}
