/*
 * Simulation modes: none, first battles, or runs without or with generated bots.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation {
    public enum SimulationKind {
        None,
        FirstBattles,
        WithoutGeneratedBots,
        WithGeneratedBots
    }
}
