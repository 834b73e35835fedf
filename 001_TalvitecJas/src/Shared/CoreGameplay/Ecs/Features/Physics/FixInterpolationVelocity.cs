/*
 * Each frame, caps the velocity of client-interpolated entities at the speed their position
 * actually changed since the previous frame. An entity first gets a LastPosition component holding
 * its current position. On later frames the position change divided by the frame time gives an
 * observed velocity, which replaces the stored one only when it is smaller, and LastPosition then
 * moves forward. Correction runs before registration, so a newly registered entity is first
 * corrected on the next frame.
 */
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public class FixInterpolationVelocity : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<ClientEntity> _entityWithoutLastPosition;
        private readonly IGroup<ClientEntity> _entityWithLastPosition;

        public FixInterpolationVelocity(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;

            _entityWithoutLastPosition = contexts.client.GetGroup(
                ClientMatcher
                    .AllOf(
                        ClientMatcher.ClientInterpolation,
                        ClientMatcher.Position,
                        ClientMatcher.Velocity
                    )
                    .NoneOf(ClientMatcher.LastPosition)
            );
            _entityWithLastPosition = contexts.client.GetGroup(
                ClientMatcher.AllOf(
                    ClientMatcher.ClientInterpolation,
                    ClientMatcher.Velocity,
                    ClientMatcher.Position,
                    ClientMatcher.LastPosition
                )
            );
        }

        public void Execute()
        {
            FixVelocityAndUpdateLastPosition();
            RegisterNewLastPositions();
        }

        private void FixVelocityAndUpdateLastPosition()
        {
            if (_entityWithLastPosition.count == 0)
            {
                return;
            }
            
            var deltaTimeSeconds = _timeService.TimeSinceLastFrameSeconds;
            // Frames whose elapsed time AlmostZero treats as zero, with tolerance 0.01, are
            // skipped, which also keeps the division below from producing huge speeds.
            if (deltaTimeSeconds.AlmostZero(0.01f))
            {
                return;
            }
            
            foreach (var entity in _entityWithLastPosition)
            {
                var currentPosition = entity.position.value;
                var lastPosition = entity.lastPosition;
                var velocity = entity.velocity;
                var positionDelta = currentPosition - lastPosition.value;
                // Example: a move of 0.1 units over 0.02 s gives 5 units/s, so a stored speed of 8
                // becomes 5, while a stored speed of 3 is kept.
                var newVelocity = positionDelta / deltaTimeSeconds;
                if (newVelocity.sqrMagnitude < velocity.value.sqrMagnitude)
                {
                    // не меняем скорость, только если она больше
                    velocity.value = newVelocity;
                }

                lastPosition.value = currentPosition;
            }
        }

        private void RegisterNewLastPositions()
        {
            if (_entityWithoutLastPosition.count == 0)
            {
                return;
            }

            // GetEntities takes a snapshot because adding LastPosition removes each entity from
            // this group during the loop.
            foreach (var entity in _entityWithoutLastPosition.GetEntities())
            {
                entity.AddLastPosition(entity.position.value);
            }
        }
    }
}
