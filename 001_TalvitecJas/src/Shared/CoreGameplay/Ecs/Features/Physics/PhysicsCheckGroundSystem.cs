/*
 * Each frame, asks every ground-checker entity's behaviour whether the entity stands on ground,
 * then updates its edge-fall vector, its Grounded component and possibly its height. The edge-fall
 * value eases toward a larger target over several frames but drops at once to a smaller one. An
 * entity off the ground loses Grounded. An entity on the ground may first be moved down onto the
 * hit point if it floats above it, and then has Grounded added or updated in place with the check
 * distance, the stick distance and the hit.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public class PhysicsCheckGroundSystem : IExecuteSystem
    {
        private const float EdgeFallAcceleration = 1.5f;
        private readonly IGroup<ClientEntity> _groundCheckEntities;
        private readonly ITimeService _timeService;

        public PhysicsCheckGroundSystem(Contexts contexts, ITimeService timeService)
        {
            _groundCheckEntities = contexts.client.GetGroup(ClientMatcher.GroundChecker);
            _timeService = timeService;
        }

        public void Execute()
        {
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;
            foreach (var entity in _groundCheckEntities)
            {
                UpdateOnGroundState(entity, deltaTime);
            }
        }

        private static void UpdateOnGroundState(ClientEntity entity, float deltaTime)
        {
            var onGround = entity.groundChecker.behaviour.IsOnGround(
                out var checkDistance,
                out var stickDistance,
                out var edgeFall,
                out var hit);
            
            var currentEdgeFall = entity.hasEdgeFall ? 
                entity.edgeFall.value 
                : Vector3.zero;
            
            // When the target is larger, the vector moves deltaTime times 1.5 of the gap per
            // frame. At dt 0.02 that closes 3% of the gap. A smaller or equal target is taken
            // directly.
            currentEdgeFall = currentEdgeFall.sqrMagnitude < edgeFall.sqrMagnitude ? 
                Vector3.Lerp(currentEdgeFall, edgeFall, deltaTime * EdgeFallAcceleration)
                : edgeFall;
            
            entity.SetEdgeFall(currentEdgeFall);

            if (!onGround)
            {
                if (entity.hasGrounded)
                {
                    entity.RemoveGrounded();
                }

                return;
            }

            var p = entity.position.value;
            // Snapping is skipped within a 0.001 height tolerance and when the entity is below the
            // hit point. The position written back is whatever MoveTo returns, not the requested
            // point itself.
            if (Mathf.Abs(hit.point.y - p.y) >= 0.001f)
            {
                if (entity.position.value.y > hit.point.y)
                {
                    if (entity.hasView)
                    {
                        if (entity.view.Controller is IPhysicsViewController physicsViewController)
                        {
                            if (PhysicsUtils.IsSnapToGround(entity))
                            {
                                var newPosition = physicsViewController.MoveTo(new Vector3(p.x, hit.point.y, p.z));
                                entity.ReplacePosition(newPosition);
                            }
                        }
                    }
                }
            }
            if (entity.hasGrounded)
            {
                // The existing Grounded component is changed in place rather than replaced, so an
                // entity that stays on ground keeps the same component instance.
                var groundedComponent = entity.grounded;
                groundedComponent.checkDistance = checkDistance;
                groundedComponent.stickDistance = stickDistance;
                groundedComponent.hit = hit;
            }
            else
            {
                entity.AddGrounded(checkDistance, stickDistance, hit);
            }
        }
    }
}
