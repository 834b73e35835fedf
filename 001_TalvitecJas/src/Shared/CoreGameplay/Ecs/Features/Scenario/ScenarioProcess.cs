/*
 * Base class for a step's processes. ScenarioExecutor calls Init once when the step starts, then
 * calls Execute every frame until the master returns Finished.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public abstract class ScenarioProcess : MonoBehaviour
    {
        public abstract void Init(Scenario scenario, Contexts contexts, CcgActorId actorId);

        public abstract ScenarioProcessResolution Execute(
            Scenario scenario,
            Contexts contexts,
            CcgActorId actorId,
            float deltaTime);
    }
}
