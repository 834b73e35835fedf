// Stands in for the meta server's players' names and public profiles: the name each player's
// gateway last answered with, held by one player at a time across the whole server, and whether the
// player is connected.
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Core.Exceptions;

namespace MetaServer
{
    public sealed class PlayerProfiles
    {
        private readonly GatewayServer _server;
        private readonly Dictionary<PlayerId, string> _names = new();

        public PlayerProfiles(GatewayServer server)
        {
            _server = server;
        }

        /// <summary>
        /// Keeps the name of the player that the gateway's answer to GetPlayer carries.
        /// </summary>
        public GetPlayerRpc.Response Keep(PlayerId playerId, GetPlayerRpc.Response response)
        {
            var name = DtoToModelConverter.CreateVersionedPlayerSnapshot(response.PlayerSnapshot).Value.Name;
            lock (_names) _names[playerId] = name;
            return response;
        }

        /// <summary>
        /// A name that another player holds is refused; otherwise the command runs on the player's
        /// gateway and the player holds the new name.
        /// </summary>
        public object ChangeName(PlayerId playerId, ExecuteCommandRpc.Request request, Func<object, object> gateway)
        {
            var name = JsonSerializer.Instance.Deserialize<ChangePlayerNameCommand>(request.CommandBytes).NewPlayerName;
            lock (_names)
            {
                if (_names.Any(pair => pair.Value == name && !pair.Key.Equals(playerId)))
                    throw new PlayerWithSameNameAlreadyExist();
                var response = gateway(request);
                _names[playerId] = name;
                return response;
            }
        }

        /// <summary>
        /// The known players among the ids asked for; their public data is empty, as 006's
        /// DefaultPlayerPublicProfileBuilder builds it.
        /// </summary>
        public GetPlayerPublicProfileRpc.Response Find(GetPlayerPublicProfileRpc.Request request)
        {
            var found = new List<GetPlayerPublicProfileRpc.Response.Player>();
            lock (_names)
                foreach (var id in request.PlayerId)
                    if (_names.TryGetValue(new PlayerId(id), out var name))
                        found.Add(new GetPlayerPublicProfileRpc.Response.Player
                        {
                            Id = id,
                            Name = name,
                            IsOnline = _server.IsOnline(new PlayerId(id)),
                            Data = ModelToDtoConverter.CreateBundleSnapshotDto(BundleSnapshot.Empty)
                        });
            return new GetPlayerPublicProfileRpc.Response { FoundPlayers = found.ToArray() };
        }
    }
}
