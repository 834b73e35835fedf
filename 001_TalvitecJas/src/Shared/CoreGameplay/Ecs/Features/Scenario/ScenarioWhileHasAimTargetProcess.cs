/*
 * Scenario step that keeps running while the actor's character has a living aim target that it can
 * see. It finishes when the character, the aim target or the target entity is missing, when the
 * target is dead, or when the target stops being visible.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioWhileHasAimTargetProcess  : ScenarioProcess
    {
        public override void Init(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
            
        }

        public override ScenarioProcessResolution Execute(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            var server = contexts.server.GetEntityWithActor(actorId);
            var client = contexts.client.GetEntityWithEntityIdentity(server.spawnedCharacter.CharacterId);
            if (client == null)
            {
                return ScenarioProcessResolution.Finished;
            }
            
            if (!client.hasAimTarget)
            {
                return ScenarioProcessResolution.Finished;
            }

            // The target is looked up in the server context by the aim target's id.
            var target = contexts.server.GetEntityWithEntityIdentity(client.aimTarget.id);
            if (target == null || target.hasDead)
            {
                return ScenarioProcessResolution.Finished;
            }

            // Without a visibility tracker, visibility cannot be checked, so the step keeps
            // waiting.
            if (!client.hasVisibilityTracker)
            {
                return ScenarioProcessResolution.Continue;
            }

            if (!client.visibilityTracker.IsVisible(client.aimTarget.id))
            {
                return ScenarioProcessResolution.Finished;
            }

            return ScenarioProcessResolution.Continue;
        }
    }
}
