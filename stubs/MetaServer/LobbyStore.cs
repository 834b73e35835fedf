// Stands in for the meta server's lobby service: one store of lobbies for all the server's players,
// each lobby run by 006's LobbyLogic as 003's test gateway runs it; its notifications reach each
// player through that player's gateway.
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Api.Protocol.Lobby;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Time;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace MetaServer
{
    public sealed class LobbyStore : ILobbyMemberFactory
    {
        private readonly GatewayServer _server;
        private readonly Dictionary<LobbyId, LobbyLogic> _lobbies = new();

        public LobbyStore(GatewayServer server)
        {
            _server = server;
        }

        public ILobbyMember CreateLobbyMember(PlayerId id, Bundle data) => new LobbyStoreMember(_server, id, data);

        /// <summary>
        /// A lobby request of the player; any other request yields None.
        /// </summary>
        public Maybe<object> Handle(PlayerId playerId, object request)
        {
            lock (_lobbies)
            {
                switch (request)
                {
                    case LobbyCreateRpc.Request r:
                        return Maybe.Some<object>(new LobbyCreateRpc.Response
                        {
                            Lobby = Create(r.LobbyId).CreateLobby(playerId, r.LobbyData, r.OwnerData, r.MembersLimit)
                        });
                    case LobbyJoinRpc.Request r:
                        return Maybe.Some<object>(new LobbyJoinRpc.Response { Lobby = Of(r.LobbyId).Join(playerId, r.MemberData) });
                    case LobbyLeaveRpc.Request r:
                        return Maybe.Some<object>(new LobbyLeaveRpc.Response { Lobby = Of(r.LobbyId).Leave(playerId) });
                    case LobbyKickRpc.Request r:
                        return Maybe.Some<object>(new LobbyKickRpc.Response
                        {
                            Lobby = Of(r.LobbyId).Kick(playerId, new PlayerId(r.MemberId))
                        });
                    case LobbySetDataRpc.Request r:
                        Of(r.LobbyId).SetLobbyData(playerId, r.DataEntries);
                        return Maybe.Some<object>(new LobbySetDataRpc.Response());
                    case LobbyDeleteDataRpc.Request r:
                        Of(r.LobbyId).DeleteLobbyData(playerId, r.Key);
                        return Maybe.Some<object>(new LobbyDeleteDataRpc.Response());
                    case LobbySetMemberDataRpc.Request r:
                        Of(r.LobbyId).SetLobbyMemberData(playerId, r.DataEntries);
                        return Maybe.Some<object>(new LobbySetMemberDataRpc.Response());
                    case LobbyDeleteMemberDataRpc.Request r:
                        Of(r.LobbyId).DeleteLobbyMemberData(playerId, r.Key);
                        return Maybe.Some<object>(new LobbyDeleteMemberDataRpc.Response());
                    case LobbySnapshotRpc.Request r:
                        var response = new LobbySnapshotRpc.Response();
                        if (Of(r.LobbyId).GetLobbySnapshot(playerId,
                                r.LobbyVersion.HasValue ? new Version(r.LobbyVersion.Value) : null).TryGet(out var lobby))
                            response.Lobby = lobby;
                        return Maybe.Some<object>(response);
                    case LobbyInvitePlayerRpc.Request r:
                        Of(r.LobbyId).InvitePlayer(playerId, new PlayerId(r.PlayerId));
                        return Maybe.Some<object>(new LobbyInvitePlayerRpc.Response());
                }
                return Maybe<object>.None;
            }
        }

        /// <summary>
        /// The lobby of the id the client chose, or of a new id; a repeated create meets its lobby again.
        /// </summary>
        private LobbyLogic Create(string lobbyId)
        {
            var id = new LobbyId(lobbyId ?? Guid.NewGuid().ToString());
            if (!_lobbies.TryGetValue(id, out var logic))
                _lobbies.Add(id, logic = new LobbyLogic(() => id, this, DefaultTimeProvider.Instance));
            return logic;
        }

        private LobbyLogic Of(string lobbyId)
        {
            if (lobbyId == null || !_lobbies.TryGetValue(new LobbyId(lobbyId), out var logic))
                throw new MetaEngineException(ErrorCode.LobbyNotFound, "Lobby not found.");
            return logic;
        }
    }
}
