/*
 * Match finishing: records the end result and reports whether the match is finished or has a
 * request pending. It also holds a settable one-more-game flag and offers exit.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game {
    public interface IFinishGameService {
        EndGameResult GameResult { get; }
        bool Finished { get; }
        bool ExistRequest { get; }
        bool OneMoreGameRequested { get; set; }
        void MatchComplete(EndGameResult gameResult);
        void Exit();
    }
}
