/*
 * Keeps auth factors in _players, a map from player id to a list of factors, and answers every
 * lookup synchronously, wrapped in a completed Task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory
{
    public sealed partial class InMemoryAuthRepository
    {
        /// <summary>
        /// A player is found by any one of its factors; its used factors are those of the request
        /// that it owns.
        /// </summary>
        public Task<AuthorisedPlayers> FindPlayersBy(AuthFactors factors)
        {
            var found = new List<AuthorizedPlayer>();
            foreach (var (playerId, playerFactors) in _players)
            {
                // Each factor in the request is matched with Contains, which uses the factors'
                // value equality. For a request of A and B and a player that owns only B, that
                // player is found with used = [B].
                var used = factors.Where(playerFactors.Contains).ToList();
                if (used.Count > 0)
                {
                    found.Add(new AuthorizedPlayer(playerId, new AuthFactors(used, copy: false)));
                }
            }

            return Task.FromResult(new AuthorisedPlayers(found));
        }

        /// <summary>
        /// False for an unknown player.
        /// </summary>
        public Task<bool> AddAuthFactors(PlayerId playerId, AuthFactors factors)
        {
            if (!_players.TryGetValue(playerId, out var playerFactors))
            {
                return Task.FromResult(false);
            }

            // Only factors the player does not own yet are appended, compared by value.
            playerFactors.AddRange(factors.Where(factor => !playerFactors.Contains(factor)));
            return Task.FromResult(true);
        }

        public Task<int> GetPlayerAuthFactorCountForTypes(PlayerId playerId, AuthFactors factors)
        {
            if (!_players.TryGetValue(playerId, out var playerFactors))
            {
                return Task.FromResult(0);
            }

            // Compares runtime types, not values. A request with one Google factor, checked
            // against a player with two Google tokens and one internal token, gives 2.
            var types = factors.Select(factor => factor.GetType()).ToHashSet();
            return Task.FromResult(playerFactors.Count(factor => types.Contains(factor.GetType())));
        }
    }
}
