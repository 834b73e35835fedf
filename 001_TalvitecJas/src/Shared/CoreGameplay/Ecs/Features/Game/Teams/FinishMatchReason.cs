/*
 * Why a match ended: normal game end or an exit request.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams {
    public enum FinishMatchReason {
        GameEnd,
        ExitRequest,
    }
}
