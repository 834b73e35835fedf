/*
 * Scenario step that waits for battle. Init does nothing, and each Execute returns Finished once
 * contexts.IsBattleState() is true and Continue before that.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioWaitStartGame: ScenarioProcess
    {
        public override void Init(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
        }

        public override ScenarioProcessResolution Execute(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            return contexts.IsBattleState() ? ScenarioProcessResolution.Finished : ScenarioProcessResolution.Continue;
        }
    }
}
