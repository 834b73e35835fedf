/*
 * Turns other players' public state, fetched through the meta API, into small read-only models
 * holding the id, the name and the online flag. Both lookups go through the same
 * OtherPlayers.GetPlayers call. The single-player form wraps the id in a one-element array and
 * reports a missing entry as None. The batch form maps whatever entries come back, so an id the
 * reply leaves out is simply absent from the returned list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.Meta {
    public sealed class MetaPlayerModel {
        public readonly PlayerId Id;
        public readonly string Name;
        public readonly bool IsOnline;

        public MetaPlayerModel(PlayerId id, string name, bool isOnline) {
            Id = id;
            Name = name;
            IsOnline = isOnline;
        }

        /// <summary>
        /// The name is read from the state's Profile, so a state passed here must carry a profile.
        /// </summary>
        public MetaPlayerModel(PlayerId id, PlayerPublicState state) : this(id, state.Profile.PlayerName, state.IsOnline) { }
    }

    public sealed class PlayersProvider : IPlayersProvider {
        private readonly IMetaApi _api;

        public PlayersProvider(IMetaApi api) {
            _api = api;
        }

        public async Task<Maybe<MetaPlayerModel>> GetPlayer(PlayerId id) {
            var players = await _api.OtherPlayers.GetPlayers(new[] {id});
            if (players.TryGetValue(id, out var state)) 
                return Maybe.Some(new MetaPlayerModel(id, state));
            
            return Maybe<MetaPlayerModel>.None;
        }

        public async Task<IReadOnlyList<MetaPlayerModel>> GetPlayers(IReadOnlyCollection<PlayerId> players) {
            var states = await _api.OtherPlayers.GetPlayers(players);
            return states.Select(tuple => new MetaPlayerModel(tuple.Key, tuple.Value)).ToList();
        }
    }
}
