/*
 * Moves locally controlled physics entities each frame while the connection is up. For each entity
 * it picks a move behaviour kind, runs that behaviour from the entity's collection, then adds
 * gravity and zeroes downward speed on ground. It then adds speed-factored acceleration, caps
 * lateral speed and moves the entity, writing back position and velocity. For an entity linked to
 * a dynamic environment object, the link offset is recomputed from the new position.
 */
using Entitas;
using Talvitec.Jas.Client.Features.ConnectionQuality;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public class PhysicsMoveSystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly Vector3 _defaultGravity;
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _entities;
        private readonly IGameConnectionQualityService _connectionQuality;

        public PhysicsMoveSystem(
            Contexts contexts,
            ITimeService timeService,
            IGameConnectionQualityService connectionQuality,
            float defaultGravity)
        {
            _contexts = contexts;
            _timeService = timeService;
            _connectionQuality = connectionQuality;
            // Stored as a downward vector; an entity's own Gravity component takes its place.
            _defaultGravity = Vector3.down * defaultGravity;
            
            _entities = contexts.client.GetGroup(
                ClientMatcher.AllOf(
                    ClientMatcher.LocalControl,
                    ClientMatcher.View,
                    ClientMatcher.PhysicsMoveBehaviourCollection));
        }

        public void Execute()
        {
            // While disconnected, no entity moves, velocities are kept as they were and physics
            // animations are not updated.
            if (_connectionQuality.IsDisconnected())
            {
                return;
            }
            
            var contexts = _contexts;
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;

            UpdatePhysicsEntities(contexts, deltaTime);
        }
        
        private void UpdatePhysicsEntities(Contexts contexts, float deltaTime)
        {
            foreach (var entity in _entities)
            {
                    
                UpdateEntityPosition(contexts, entity, deltaTime);
                UpdatePhysicsAnimation(entity, deltaTime);
            }
        }
        
        private void UpdateEntityPosition(Contexts contexts, ClientEntity entity, float deltaTime)
        {
            var client = contexts.client;
            var input = GetInput(entity);
            var moveKind = GetMoveBehaviourKind(entity);
            // With no behaviour for the chosen kind, the entity keeps its position and velocity,
            // though its link offset is still refreshed.
            if (!entity.physicsMoveBehaviourCollection.behaviours.TryGetValue(moveKind, out var moveBehaviour))
            {
                SetEntityPosition(client, entity, entity.position.value);
                return;
            }

            // The behaviour runs first, so Grounded, Velocity and Acceleration below are read as
            // it leaves them.
            moveBehaviour.Execute(contexts, entity, input, deltaTime);
            
            var onGround = entity.hasGrounded;
            var velocity = entity.hasVelocity 
                ? entity.velocity.value 
                : Vector3.zero;
            
            var gravity = entity.hasGravity
                ? Vector3.down * entity.gravity.Value
                : _defaultGravity;

            velocity += gravity * deltaTime;
            // On ground, a downward speed below -0.01 is dropped so gravity does not build up.
            // With gravity 9.81 and dt 0.02, the -0.196 added each frame is cleared, while an
            // upward jump speed of 5 would become 4.804 and be kept.
            if (onGround && velocity.y < -0.01f)
            {
                velocity = new Vector3(velocity.x, 0, velocity.z);
            }

            // The speed factor scales acceleration and the lateral cap but not gravity; the
            // behaviour's Immunity is passed to the lookup.
            var speedFactor = PhysicsUtils.GetSpeedFactor(_contexts.server, entity.entityIdentity.value, moveBehaviour.Immunity);
            
            if (entity.hasAcceleration)
            {
                velocity += entity.acceleration.Value * speedFactor * deltaTime;
            }

            // Only the horizontal part is clamped, and vertical speed is kept. For example, a cap
            // of 4 with factor 0.5 gives 2, so lateral (3,0,4) of length 5 becomes (1.2,0,1.6).
            if (entity.hasMaxLateralSpeed)
            {
                var lateralVelocity = velocity.ToLateral();
                var maxLateralSpeed = entity.maxLateralSpeed.Value * speedFactor;
                var maxLateralSpeedSqr = maxLateralSpeed * maxLateralSpeed;
                if (lateralVelocity.sqrMagnitude > maxLateralSpeedSqr)
                {
                    velocity = Vector3.ClampMagnitude(lateralVelocity , maxLateralSpeed) + 
                               new Vector3(0f, velocity.y, 0);
                }
            }

            Vector3 newPosition;
            // A speed up to 0.1 (0.01 squared) does not move the entity. Without acceleration the
            // velocity is also zeroed; with acceleration it is kept so it can grow over the
            // following frames.
            if (velocity.sqrMagnitude <= 0.01 && !entity.hasAcceleration)
            {
                velocity = Vector3.zero;
                newPosition = entity.position.value;
            }
            else if (velocity.sqrMagnitude <= 0.01)
            {
                newPosition = entity.position.value;
            }
            else
            {
                newPosition = entity.position.value + velocity * deltaTime;
                if (entity.hasView)
                {
                    // The requested position goes through PhysicsUtils.MoveEntity, and its
                    // returned position is used instead.
                    newPosition = PhysicsUtils.MoveEntity(entity, newPosition);
                }
            }

            SetEntityPosition(client, entity, newPosition);
            entity.ReplaceVelocity(velocity);
        }

        /// <summary>
        /// Writes the position, then keeps a dynamic environment link consistent with it. If the
        /// linked object entity cannot be found, the old offset is left as it was.
        /// </summary>
        private static void SetEntityPosition(ClientContext client, ClientEntity entity, Vector3 newPosition)
        {
            entity.ReplacePosition(newPosition);
            if (!entity.hasDynamicEnvironmentLink)
            {
                return;
            }

            var link = entity.dynamicEnvironmentLink;
            var dynamicObject = client.GetEntityWithEntityIdentity(link.dynamicObjectId);
            if (dynamicObject == null)
            {
                return;
            }
            
            // The offset is changed in place on the existing link component rather than by
            // replacing the component.
            link.offset = newPosition - dynamicObject.position.value;
        }

        private static void UpdatePhysicsAnimation(ClientEntity entity, float deltaTime)
        {
            if (entity.hasView
                && entity.view.Controller is IPhysicsAnimation physicsAnimation)
            {
                physicsAnimation.UpdatePhysicsAnimation(deltaTime);
            }
        }

        private static InputComponent GetInput(ClientEntity entity)
        {
            if (entity.hasInput)
            {
                return entity.input;
            }

            return InputComponent.None;
        }
        
        /// <summary>
        /// Walk and FreeFall on the component are not taken as set: either one becomes Walk when
        /// the entity is grounded and FreeFall otherwise. Any other kind is used as set, and an
        /// entity without the component also gets the grounded-based default.
        /// </summary>
        private static PhysicsMoveBehaviourKind GetMoveBehaviourKind(ClientEntity entity)
        {
            if (!entity.hasPhysicsMoveBehaviour)
            {
                return GetDefaultMoveBehaviourKind(entity);
            }
            var type = entity.physicsMoveBehaviour.behaviourKind;
            if (type == PhysicsMoveBehaviourKind.Walk ||
                type == PhysicsMoveBehaviourKind.FreeFall)
            {
                return GetDefaultMoveBehaviourKind(entity);
            }

            return type;
        }

        private static PhysicsMoveBehaviourKind GetDefaultMoveBehaviourKind(ClientEntity entity)
        {
            if (!entity.hasGrounded)
            {
                return PhysicsMoveBehaviourKind.FreeFall;
            }
            
            return PhysicsMoveBehaviourKind.Walk;
        }
    }
}
