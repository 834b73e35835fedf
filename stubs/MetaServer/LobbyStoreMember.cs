// Stands in for the meta server's lobby member: a player of one of the store's lobbies, reached
// (as is any player it notifies) through that player's gateway on this server.
using System;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Notifications;
using Talvitec.Meta.Engine.Core.Lobby;

namespace MetaServer
{
    public sealed class LobbyStoreMember : ILobbyMember
    {
        private readonly GatewayServer _server;

        public LobbyStoreMember(GatewayServer server, PlayerId id, Bundle data)
        {
            _server = server;
            Id = id;
            Data = data;
        }

        public PlayerId Id { get; }
        public Bundle Data { get; }

        public void Notify(Notification notification) => NotifyPlayer(Id, notification);

        public void NotifyPlayer(PlayerId playerId, Notification notification)
        {
            _server.GatewayOf(playerId).Transport.FireNotification<object>(notification.Message, DateTime.UtcNow);
        }
    }
}
