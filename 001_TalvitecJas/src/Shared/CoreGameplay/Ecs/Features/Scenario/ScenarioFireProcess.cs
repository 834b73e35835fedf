/*
 * Holds a character's AI fire input down on each frame it runs, once the actor has a spawned
 * character with a client entity.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioFireProcess : ScenarioProcess
    {
        public override void Init(Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
        }

        public override ScenarioProcessResolution Execute(Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            var actor = contexts.server.GetEntityWithActor(actorId);
            if (!actor.hasSpawnedCharacter)
            {
                return ScenarioProcessResolution.Continue;
            }
            var character = contexts.client.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            if (character == null)
            {
                return ScenarioProcessResolution.Continue;
            }
            
            character.SetInputAi();
            character.SetInputFire(true);
            // Returns Continue in every case, so as a master it never lets its step finish. As a
            // slave it keeps firing until the master finishes.
            return ScenarioProcessResolution.Continue;
        }
    }
}
