/*
 * Scenario step verdict: continue or finished.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario {
    public enum ScenarioProcessResolution {
        Continue,
        Finished,
    }
}
