/*
 * Ticks client-side AI each frame, limited to two entities per frame and to at most one tick per
 * entity every 0.1 seconds. It walks server entities that have an AI brain and an identity, finds
 * the matching client entity and its controller, and adds the frame time to a per-entity
 * AiCheckTime accumulator. From the entities that are due, it keeps the two that have waited
 * longest. Each chosen entity is then disabled if another player owns it, skipped if its scenario
 * has finished, or enabled and ticked with its accumulated time if the local player owns it and
 * the connection is up.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.Features.ConnectionQuality;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiClientUpdateSystem : IExecuteSystem
    {
        private const float MinTimeBetweenChecksSeconds = 0.1f;
        private const int MaxEntitiesToCheckPerFrame = 2;

        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _entities;
        private readonly List<(ClientEntity, CcgActorId, IAiController)> _entitiesForProcessing =
            new List<(ClientEntity, CcgActorId, IAiController)>(MaxEntitiesToCheckPerFrame);
        /// <summary>
        /// Parallel to _entitiesForProcessing: slot i holds the accumulated wait of the candidate
        /// in slot i and decides which candidate is evicted. It is sized by
        /// MaxEntitiesToCheckPerFrame, but the eviction code below reads only slots 0 and 1.
        /// </summary>
        private readonly float[] _holdTime = new float[MaxEntitiesToCheckPerFrame];
        private readonly ITimeService _timeService;
        private bool _behaviorManagerInitialized;
        private readonly IGameConnectionQualityService _connectionQuality;

        public AiClientUpdateSystem(Contexts contexts, ITimeService timeService, IGameConnectionQualityService connectionQuality)
        {
            _contexts = contexts;
            _entities = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.AiBrain, ServerMatcher.EntityIdentity));
            _timeService = timeService;
            _connectionQuality = connectionQuality;
        }

        public void Execute()
        {
            if (_entities.count == 0)
            {
                return;
            }

            _entitiesForProcessing.Clear();

            var isDisconnected = _connectionQuality.IsDisconnected();

            var localPlayerId = _contexts.client.localPlayer.Id;
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;

            foreach (var serverEntity in _entities)
            {
                var entity = _contexts.client.GetEntityWithEntityIdentity(serverEntity.entityIdentity.value);
                if (entity == null)
                {
                    continue;
                }

                var maybeController = GetAiController(entity);
                if (!maybeController.TryGet(out var controller))
                {
                    continue;
                }

                if (!entity.hasAiCheckTime)
                {
                    // An entity seen for the first time starts its accumulator at zero, so it
                    // first becomes due after 0.1 seconds of frames.
                    entity.AddAiCheckTime(0);
                }

                var aiCheckTime = entity.aiCheckTime;
                // The frame time is added to every entity with a controller, including entities
                // that are not picked. A skipped entity therefore waits longer and wins a slot in
                // a later frame.
                aiCheckTime.timeSinceLastCheck += deltaTime;
                if (aiCheckTime.timeSinceLastCheck < MinTimeBetweenChecksSeconds)
                {
                    continue;
                }

                if (_entitiesForProcessing.Count < MaxEntitiesToCheckPerFrame)
                {
                    _holdTime[_entitiesForProcessing.Count] = aiCheckTime.timeSinceLastCheck;
                    _entitiesForProcessing.Add((entity, serverEntity.aiBrain.ownerId, controller));
                    continue;
                }

                // Both slots are full, so the slot with the shorter wait is replaced if this
                // entity has waited longer. Example: the slots hold 0.3 and 0.15 and a third
                // entity has 0.2. The third entity replaces slot 1, the 0.3 and 0.2 entities are
                // ticked, and the 0.15 entity keeps accumulating.
                float minCheckTime;
                int idToReplace;
                if (_holdTime[0] < _holdTime[1])
                {
                    minCheckTime = _holdTime[0];
                    idToReplace = 0;
                }
                else
                {
                    minCheckTime = _holdTime[1];
                    idToReplace = 1;
                }

                if (aiCheckTime.timeSinceLastCheck > minCheckTime)
                {
                    _holdTime[idToReplace] = aiCheckTime.timeSinceLastCheck;
                    _entitiesForProcessing[idToReplace] = (entity, serverEntity.aiBrain.ownerId, controller);
                }
            }

            foreach (var (entity, ownerId, controller) in _entitiesForProcessing)
            {
                var isScenarioAiControl = false;
                if (controller is ScenarioAiController scenarioAiController)
                {
                    // For a finished scenario the controller is left alone and the accumulator is
                    // not reset.
                    if (scenarioAiController.IsScenarioFinished())
                    {
                        continue;
                    }

                    isScenarioAiControl = true;
                }

                // AI owned by another player is switched off and its timer reset, so it is checked
                // again after another 0.1 seconds.
                if (ownerId != localPlayerId)
                {
                    controller.DisableAi();
                    entity.aiCheckTime.timeSinceLastCheck = 0;
                    continue;
                }

                if (!isScenarioAiControl)
                {
                    // For AI outside a scenario, fire and ability input are cleared before each
                    // tick, so input from the previous tick does not carry over.
                    // Scenario-controlled AI keeps its input.
                    entity.SetInputFire(false);
                    entity.SetInputAbility(false);
                }

                // While disconnected the AI is neither enabled nor ticked, but its timer is still
                // reset below.
                if (!isDisconnected)
                {
                    controller.EnableAi();
                    // Passes the whole time since this entity's last check. This can be well above
                    // 0.1 seconds when the entity had to wait for a slot.
                    controller.UpdateAi(entity.aiCheckTime.timeSinceLastCheck);
                }
                entity.aiCheckTime.timeSinceLastCheck = 0;
            }
        }

        /// <summary>
        /// Uses the controller stored in AiBehaviour first, then a view controller that implements
        /// IAiController. If neither exists it returns None, and Execute skips the entity.
        /// </summary>
        private static Maybe<IAiController> GetAiController(ClientEntity entity)
        {
            if (entity.hasAiBehaviour)
            {
                return Maybe<IAiController>.Some(entity.aiBehaviour.controller);
            }

            if (entity.hasView && entity.view.Controller is IAiController fromView)
            {
                return Maybe<IAiController>.Some(fromView);
            }

            return Maybe<IAiController>.None;
        }
    }
}
