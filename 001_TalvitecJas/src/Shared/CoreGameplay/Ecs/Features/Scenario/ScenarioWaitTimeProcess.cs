/*
 * Scenario step that finishes after waitSeconds of accumulated deltaTime, counted from Init.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioWaitTimeProcess : ScenarioProcess
    {
        public float waitSeconds = 1;
        
        private float _timeTillEnd;

        public override void Init(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
            _timeTillEnd = waitSeconds;
        }

        public override ScenarioProcessResolution Execute(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            _timeTillEnd -= deltaTime;
            // Example: waitSeconds 1 with 0.4 s frames gives 0.6, 0.2, then -0.2, so the step
            // finishes on the third call. A zero or negative wait finishes on the first call.
            return _timeTillEnd <= 0 ? ScenarioProcessResolution.Finished : ScenarioProcessResolution.Continue;
        }
    }
}
