using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence
{
    /// <summary>
    /// Picks the repository that holds a player.
    /// </summary>
    public interface IPlayersRepositoryManager
    {
        IPlayersRepository GetPlayerRepository(PlayerId id);
    }
}
