/*
 * Scenario step that writes its message to the Unity log in Init and finishes on its first
 * Execute. Inside ScenarioSubProcess, the next step therefore starts on the call after that.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioWriteLogProcess: ScenarioProcess
    {
        public string message;
        
        public override void Init(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
            UnityEngine.Debug.Log(message);
        }

        public override ScenarioProcessResolution Execute(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            return ScenarioProcessResolution.Finished;
        }
    }
}
