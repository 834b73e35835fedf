using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Auth
{
    /// <summary>
    /// Keeps which auth factors belong to which player.
    /// </summary>
    public interface IAuthRepository
    {
        /// <summary>
        /// Every player that owns any of the factors, each with the factors it owns.
        /// </summary>
        Task<AuthorisedPlayers> FindPlayersBy(AuthFactors factors);
        Task<AuthorizedPlayer> CreateNewPlayer(AuthFactors factors);
        Task<bool> AddAuthFactors(PlayerId playerId, AuthFactors factors);
        /// <summary>
        /// How many factors the player owns of the kinds of the given factors.
        /// </summary>
        Task<int> GetPlayerAuthFactorCountForTypes(PlayerId playerId, AuthFactors factors);
    }
}
