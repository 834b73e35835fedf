/*
 * Game-server client that runs a player command locally through JasPlayerManager instead of
 * sending it over the network. ExecutePlayerCommand returns the task of a single ExecuteCommand
 * call with the transaction id's raw value when playerIds has at least one entry.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.Network
{
    public class PassTroughGameServerClient : IGameServerClient
    {
        private readonly JasPlayerManager _playerManager;

        public PassTroughGameServerClient(JasPlayerManager playerManager)
        {
            _playerManager = playerManager;
        }

        public Task ExecutePlayerCommand(IEnumerable<PlayerId> playerIds, TransactionId transactionId,
            ICommand command)
        {
            foreach (var playerId in playerIds)
            {
                return _playerManager.ExecuteCommand(command, transactionId.Value);
            }

            // Reached only when playerIds is empty; the command is not run.
            return Task.CompletedTask;
        }
    }
}
