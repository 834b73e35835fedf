using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory
{
    public sealed partial class InMemoryAuthRepository : IAuthRepository
    {
        /// <summary>
        /// Each player's factors are kept in a list copied at creation.
        /// </summary>
        private readonly Dictionary<PlayerId, List<IAuthFactor>> _players =
            new Dictionary<PlayerId, List<IAuthFactor>>();

        public Task<AuthorizedPlayer> CreateNewPlayer(AuthFactors factors)
        {
            // Ids are fresh upper-case GUID strings (the form the client's player search takes), so Add does not meet an existing key in practice.
            PlayerId playerId = new PlayerId(Guid.NewGuid().ToString().ToUpperInvariant());

            this._players.Add(playerId, new List<IAuthFactor>(factors));

            // The returned player carries the caller's factors, not the stored copy.
            return Task.FromResult(new AuthorizedPlayer(playerId, factors));
        }

        public Task DeleteAll()
        {
            this._players.Clear();

            return Task.CompletedTask;
        }
    }
}
