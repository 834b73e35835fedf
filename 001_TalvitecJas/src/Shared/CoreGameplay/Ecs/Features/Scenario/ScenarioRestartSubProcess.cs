/*
 * Does nothing and returns Finished on its first Execute, so a step that has it as master ends on
 * the frame it starts.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioRestartSubProcess : ScenarioProcess
    {
        public override void Init(Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
        }

        public override ScenarioProcessResolution Execute(
            Scenario scenario,
            Contexts contexts,
            CcgActorId actorId,
            float deltaTime)
        {
            return ScenarioProcessResolution.Finished;
        }
    }
}
