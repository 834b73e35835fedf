/*
 * Scenario step whose Init does nothing. On its first Execute it schedules a CheatStartGameRequest
 * RPC and finishes at once, so each run of the step sends the request once.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioStartGame : ScenarioProcess
    {
        public override void Init(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
            
        }

        public override ScenarioProcessResolution Execute(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId,
            float deltaTime)
        {
            contexts.ScheduleRpcCall(CheatStartGameRequest.Get());
            return ScenarioProcessResolution.Finished;
        }
    }
}
