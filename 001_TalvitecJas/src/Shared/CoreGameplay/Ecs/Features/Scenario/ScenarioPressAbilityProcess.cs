/*
 * Presses a character's ability once each time its step is entered, and optionally sets an AI
 * ability target transform.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioPressAbilityProcess : ScenarioProcess
    {
        [Tooltip("If specified abilities which resolves target over it sight will use this transform " +
                 "position and direction instead of resolve it itself (spawn turret, wall shield and etc)")]
        public Transform target;
        private bool _pressed;

        public override void Init(Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
            // Resetting here lets the press happen again each time the step is re-initialised.
            _pressed = false;
        }

        public override ScenarioProcessResolution Execute(Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            if (_pressed)
            {
                return ScenarioProcessResolution.Finished;
            }
            
            var actor = contexts.server.GetEntityWithActor(actorId);
            var character = contexts.client.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            if (character == null)
            {
                // If the client character is missing, nothing is pressed and the process retries
                // next frame.
                return ScenarioProcessResolution.Continue;
            }

            character.SetInputAi();
            character.SetInputAbility(true);

            if (target != null)
            {
                character.ReplaceAiAbilityTarget(target);
            }
            
            _pressed = true;
            // The press and Finished come in the same call, so as a master the step advances right
            // away. Later calls return Finished without pressing again.
            return ScenarioProcessResolution.Finished;
        }
    }
}
