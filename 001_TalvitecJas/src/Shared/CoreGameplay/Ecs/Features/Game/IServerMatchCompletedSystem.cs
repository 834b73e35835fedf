/*
 * Server-side hook for the moment a match is completed.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game {
    public interface IServerMatchCompletedSystem {
        void OnMatchCompleted();
    }
}
