/*
 * Game lifecycle contract: play, pause, a service step, match completion with an EndGameResult,
 * and destroy.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public interface ICcgGame
    {
        void Play();
        void Pause();
        void Service();
        void MatchComplete(EndGameResult endGameResult);
        void Destroy();
    }
}
