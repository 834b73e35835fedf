using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;

namespace Talvitec.Jas.Shared.Interfaces
{
    /// <summary>
    /// A game system told once the match is over, with its result. The client execution pipeline
    /// registers every system that implements it.
    /// </summary>
    public interface IMatchCompleteSystem : Entitas.ISystem
    {
        void MatchComplete(EndGameResult result);
    }
}
