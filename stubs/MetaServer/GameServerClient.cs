// Stands in for the game server's way to the meta server: a room's command for its players is run
// in each player's own gateway, under the transaction the room names, as the player's own commands are.
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer
{
    public sealed class GameServerClient : IGameServerClient
    {
        private readonly GatewayServer _server;

        public GameServerClient(GatewayServer server)
        {
            _server = server;
        }

        public Task ExecutePlayerCommand(IEnumerable<PlayerId> playerIds, TransactionId transactionId, ICommand command)
        {
            var execute = new ExecuteCommandRpc.Request(transactionId.Value, (byte)SerializationFormat.Json,
                command.GetType().Name, JsonSerializer.Instance.SerializeToByteArray(command.GetType(), command));
            foreach (var playerId in playerIds)
            {
                var gateway = _server.GatewayOf(playerId).Transport;
                lock (gateway)
                    gateway.Send<object, object>(execute).GetAwaiter().GetResult();
            }

            return Task.CompletedTask;
        }
    }
}
