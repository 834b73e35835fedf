/*
 * Turns each passive shield on after its guarded character has stayed nearly still long enough. It
 * turns the shield off when the character moves fast or the shield runs out of hit points.
 * Movement is sampled every frame but judged over windows of at least half a second. Each window's
 * average speed is compared with speedThreshold, and slow windows add their length to the still
 * time until it reaches timeWithoutMove.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield
{
    public class ServerPassiveShieldActivationSystem : IExecuteSystem
    {
        private const float MeasureDistanceTime = 0.5f;

        private readonly Contexts _contexts;
        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _passiveShields;

        public ServerPassiveShieldActivationSystem(Contexts contexts, ITimeService timeService)
        {
            _contexts = contexts;
            _timeService = timeService;
            _passiveShields = contexts.server.GetGroup(ServerMatcher.PassiveShield);
        }

        public void Execute()
        {
            var context = _contexts.server;
            var dt = _timeService.TimeSinceLastFrameSeconds;
            foreach (var passiveShield in _passiveShields)
            {
                UpdateShield(context, passiveShield, dt);
            }
        }

        private static void UpdateShield(ServerContext context, ServerEntity passiveShield, float dt)
        {
            var wrap = PassiveShield.Wrap(passiveShield);
            // A depleted shield is forced inactive, and its movement tracking is left untouched.
            if (wrap.CurrentHitPoints() == 0)
            {
                // ensure shield not active
                if (passiveShield.isActive)
                {
                    passiveShield.isActive = false;
                }

                return;
            }

            var guardId = passiveShield.damageAbsorber.defendId;
            var guardEntity = context.GetEntityWithEntityIdentity(guardId);
            // A dead or position-less guard freezes the shield in its current state.
            if (guardEntity.hasDead || !guardEntity.hasPosition)
            {
                return;
            }

            var currentPosition = guardEntity.position.value;
            // The first sample only records the guard position, so the first window starts on the
            // next frame.
            if (!passiveShield.hasPassiveShieldState)
            {
                passiveShield.AddPassiveShieldState(currentPosition, 0, 0, 0);
                return;
            }

            var shieldState = passiveShield.passiveShieldState;
            var moveDistance = Vector3.Distance(shieldState.lastGuardPosition, currentPosition);
            shieldState.lastGuardPosition = currentPosition;
            shieldState.defendDistance += moveDistance;
            shieldState.defendDistanceMeasureTime += dt;

            // A window closes on the first frame its time reaches 0.5 seconds, so it may run
            // slightly longer.
            if (shieldState.defendDistanceMeasureTime < MeasureDistanceTime)
            {
                return;
            }

            var measureTime = shieldState.defendDistanceMeasureTime;
            // For example, 0.3 units over a 0.6 second window gives a speed of 0.5; with
            // speedThreshold 1, this counts as standing still.
            var distanceSpeed = shieldState.defendDistance / measureTime;
            shieldState.defendDistance = 0;
            shieldState.defendDistanceMeasureTime = 0;

            var activationSettings = passiveShield.passiveShieldActivationSettings;
            if (distanceSpeed >= activationSettings.speedThreshold)
            {
                // defend unit is moving too fast, deactivate
                shieldState.standsStillTime = 0;
                passiveShield.isActive = false;
                return;
            }

            // already active
            if (passiveShield.isActive)
            {
                return;
            }

            // With timeWithoutMove 2 and 0.6 second windows, activation happens on the fourth slow
            // window, at 2.4 seconds.
            shieldState.standsStillTime += measureTime;
            if (shieldState.standsStillTime < activationSettings.timeWithoutMove)
            {
                return;
            }

            // can be activated
            shieldState.standsStillTime = 0;
            passiveShield.isActive = true;
        }
    }
}
