/*
 * Runs a scenario for a given time and returns a bool.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario {
    public interface IScenarioExecutor {
        bool Execute(Contexts contexts, float time);
    }
}
