/*
 * Runs scenario executors once per frame and clears the per-frame state that their processes
 * write. Each Execute first removes AI-flagged input from entities driven by a
 * ScenarioAiController and clears every sight-attached-to-aim-point flag. It then steps each
 * unfinished scenario's executor with the frame's delta time. Because the clearing comes first,
 * only processes still running this frame re-add input or re-set the flag, so nothing from an
 * ended step carries over. When an executor returns false, the scenario is marked finished, and if
 * it belongs to the local player the camera is reattached to that player's character.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioExecuteSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly ITimeService _timeService;
        private readonly IGroup<ClientEntity> _scenarios;
        private readonly IGroup<ClientEntity> _entitiesWithInput;
        private readonly IGroup<ClientEntity> _entitiesWithSightAttachedToAimPoint;
        private readonly List<ClientEntity> _iter;

        public ScenarioExecuteSystem(Contexts contexts, ITimeService timeService)
        {
            _contexts = contexts;
            _timeService = timeService;
            _scenarios = contexts.client.GetGroup(ClientMatcher.Scenario);
            _entitiesWithInput = contexts.client.GetGroup(ClientMatcher.Input);
            _entitiesWithSightAttachedToAimPoint = contexts.client.GetGroup(ClientMatcher.SightAttachedToAimPoint);
            _iter = new List<ClientEntity>();
        }

        public void Execute()
        {
            RemoveAiInput();
            ResetSightsAttachedToAimPoints();
            ExecuteScenarios();
        }

        private void ExecuteScenarios()
        {
            if (_scenarios.count == 0)
            {
                return;
            }

            var contexts = _contexts;
            var dt = _timeService.TimeSinceLastFrameSeconds;
            // An executor returning false is the only way a scenario is marked finished here.
            // Finished scenarios stay in the group and are skipped on later frames.
            foreach (var e in _scenarios)
            {
                var scenario = e.scenario;
                if (scenario.isFinished)
                {
                    continue;
                }

                var result = scenario.executor.Execute(contexts, dt);
                if (result)
                {
                    continue;
                }

                scenario.isFinished = true;
                ResetAttachedCameraState(scenario);
            }
        }

        private void ResetAttachedCameraState(ScenarioComponent scenario)
        {
            // Only the local player's scenario hands the camera back. A missing spawned character
            // or client entity leaves the camera state unchanged.
            if (scenario.actorId != _contexts.client.localPlayer.Id)
            {
                return;
            }

            var actor = _contexts.server.GetEntityWithActor(scenario.actorId);
            if (!actor.hasSpawnedCharacter)
            {
                return;
            }

            var character = _contexts.client.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            if (character == null)
            {
                return;
            }

            character.isAttachCamera = true;
        }

        private void RemoveAiInput()
        {
            if (_entitiesWithInput.count == 0)
            {
                return;
            }

            // Removing Input takes the entity out of the group being walked, so the loop goes
            // through IterateOver with the shared _iter list.
            foreach (var e in _entitiesWithInput.IterateOver(_iter, true))
            {
                // Input is removed only when all three conditions hold: the input is flagged as
                // AI, the entity has an AI behaviour, and that behaviour's controller is a
                // ScenarioAiController. Any other input is left alone.
                if (!e.input.ai || !e.hasAiBehaviour || !(e.aiBehaviour.controller is ScenarioAiController))
                {
                    continue;
                }

                e.RemoveInput();
            }
        }

        private void ResetSightsAttachedToAimPoints()
        {
            if (_entitiesWithSightAttachedToAimPoint.count == 0)
            {
                return;
            }

            // Clearing the flag takes each entity out of this group, so the walk uses the same
            // _iter buffer as above.
            foreach (var e in _entitiesWithSightAttachedToAimPoint.IterateOver(_iter))
            {
                e.isSightAttachedToAimPoint = false;
            }
        }
    }
}
