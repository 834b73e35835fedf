/*
 * Outcome of a match: win, defeat or draw.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams {
    public enum MatchResult {
        Win,
        Defeat,
        Draw,
    }
}
