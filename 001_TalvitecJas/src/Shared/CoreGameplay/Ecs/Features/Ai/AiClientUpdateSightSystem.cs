/*
 * Each frame, turns the sight of every enabled client AI bot toward its aim point, its move input
 * direction or its body's forward, at most 90°/s per axis. Bots whose owner's scenario is finished
 * are skipped, as are bots of the local player while that player is in the free-camera role. After
 * each turn, move input is re-expressed in the sight's new frame so the bot keeps moving the same
 * way. When allowed, the aim point is set 100 units along the new look direction.
 */
using Cinemachine.Utility;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiClientUpdateSightSystem : IExecuteSystem
    {
        private const float GenericPivotHeight = 5f;
        private const float TurnSpeed = 90f;

        private readonly ITimeService _timeService;
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _bots;

        public AiClientUpdateSightSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _contexts = contexts;
            _bots = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.AiBehaviour, ClientMatcher.View, ClientMatcher.Sight, ClientMatcher.EntityIdentity));
        }

        public void Execute()
        {
            if (_bots.count == 0) return;
            
            // The local player entity is read without a check, so it must exist whenever there are
            // bots in the group.
            var clientLocalPlayerEntity = _contexts.client.localPlayerEntity;
            var localPlayerId = clientLocalPlayerEntity.localPlayer.Id;
            var isLocalPlayerInFreeCamStateRole = clientLocalPlayerEntity.isFreeCameraStateRole;
            
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;
            foreach (var bot in _bots)
            {
                // Leaves the sight of a bot whose controller is disabled untouched.
                if (!bot.aiBehaviour.controller.IsEnabled) continue;
                
                if (bot.hasOwnerId)
                {
                    var botOwnerId = bot.ownerId.Value;
                    
                    if (IsBotScenarioFinished(botOwnerId)) continue;
                    
                    if (IsBotLocalPlayerInFreeCamMode(botOwnerId, localPlayerId, isLocalPlayerInFreeCamStateRole)) continue;
                }

                UpdateLookDirection(bot, deltaTime);
            }
        }
        
        private bool IsBotScenarioFinished(CcgActorId botOwnerId)
        {
            var scenario = _contexts.client.GetEntityWithScenario(botOwnerId);
            return scenario != null && scenario.scenario.isFinished;
        }
        
        private static bool IsBotLocalPlayerInFreeCamMode(CcgActorId botOwnerId, CcgActorId localPlayerId, bool isLocalPlayerInFreeCamStateRole)
        {
            return isLocalPlayerInFreeCamStateRole && botOwnerId == localPlayerId;
        }

        private void UpdateLookDirection(ClientEntity bot, float deltaTime)
        {
            // With an aim target, or a sight attached to the aim point, the sight follows the aim
            // point and does not overwrite it; otherwise it follows the movement.
            if (!bot.hasAimTarget && !bot.isSightAttachedToAimPoint)
            {
                LookAtCharacterOrientation(bot, deltaTime);
                return;
            }

            var lookDirection = bot.aimPoint.value - bot.sight.transform.position;
            LookInDirection(_contexts.client, bot, lookDirection, false, deltaTime);
        }

        private void LookAtCharacterOrientation(ClientEntity bot, float deltaTime)
        {
            if (bot.hasInput)
            {
                var sight = bot.sight.transform;
                var moveDirection = bot.input.MoveDirection;
                // Maps the move input through the sight's frame to a world direction; zero input
                // falls through to the body's forward.
                var forward = sight.TransformDirection(new Vector3(moveDirection.x, 0f, moveDirection.y)).ToLateralNormalized();
                if (!UnityVectorExtensions.AlmostZero(forward))
                {
                    // Writes the aim point only when the bot lacks the RestrictOverrideAimPoint
                    // flag.
                    LookInDirection(_contexts.client, bot, forward, !bot.isRestrictOverrideAimPoint, deltaTime);
                    return;
                }
            }

            var botTransform = ((MonoBehaviour) bot.view.Controller).transform;
            LookInDirection(_contexts.client, bot, botTransform.forward, !bot.isRestrictOverrideAimPoint, deltaTime);
        }

        private static void LookInDirection(ClientContext clientContext, ClientEntity bot, Vector3 lookDirection, bool overrideAimPoint, float deltaTime)
        {
            var sight = bot.sight;
            var botTransform = ((MonoBehaviour) bot.view.Controller).transform;
            Vector3 position;
            bool updatePosition;
            // A camera sight keeps its position; any other sight is moved to 5 units above the
            // bot.
            if (sight.isCamera)
            {
                position = sight.transform.position;
                updatePosition = false;
            }
            else
            {
                position = botTransform.position + Vector3.up * GenericPivotHeight;
                updatePosition = true;
            }

            var sightTransform = bot.sight.transform;
            var oldSightForward = sightTransform.forward;
            Maybe<Vector3> inputDirection = Maybe<Vector3>.None;

            // Captures the move input as a world direction before rotating, so it can be converted
            // back afterwards.
            if (bot.hasInput)
            {
                var moveInputDirection = bot.input.MoveDirection;

                if (moveInputDirection != Vector2.zero)
                {
                    var inputVector = new Vector3(moveInputDirection.x, 0, moveInputDirection.y);
                    inputDirection = Maybe.Some(sightTransform.TransformDirection(inputVector));
                }
            }

            if (updatePosition)
            {
                sightTransform.position = position;
            }

            // Each euler component of the turn is passed through FloatUtils.ClampAngle with a
            // threshold of 90 × deltaTime; for example, 1.5° at 60 fps.
            var rotationDelta = Quaternion.FromToRotation(oldSightForward, lookDirection).eulerAngles;
            var rotationThreshold = TurnSpeed * deltaTime;
            var clampedForward = Quaternion.Euler(
                FloatUtils.ClampAngle(rotationDelta.x, rotationThreshold),
                FloatUtils.ClampAngle(rotationDelta.y, rotationThreshold),
                FloatUtils.ClampAngle(rotationDelta.z, rotationThreshold)) * oldSightForward;
            // This point 100 units ahead is used both for LookAt and as the new aim point.
            var look = position + clampedForward * 100f;
            sightTransform.LookAt(look);

            // Keeps the bot moving the same world direction. For example, input (1,0) with the
            // sight facing north means east; after the sight turns to face east, the input becomes
            // (0,1), which is still east.
            if (inputDirection.TryGet(out var desiredDirection))
            {
                var localMoveInput = sightTransform.InverseTransformDirection(desiredDirection);
                bot.SetInputMoveDirection(new Vector2(localMoveInput.x, localMoveInput.z));
            }

            if (overrideAimPoint)
            {
                bot.SetAimPoint(clientContext, look);
            }
        }
    }
}
