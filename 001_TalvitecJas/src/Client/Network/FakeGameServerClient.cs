/*
 * Runs player commands locally through the player manager instead of contacting a game server. The
 * player ids are ignored, and only the transaction id's value is forwarded along with the command.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.Network
{
    public sealed class FakeGameServerClient : IGameServerClient
    {
        private readonly JasPlayerManager _playerManager;

        public FakeGameServerClient(JasPlayerManager playerManager)
        {
            _playerManager = playerManager;
        }

        public Task ExecutePlayerCommand(
            IEnumerable<PlayerId> playerIds,
            TransactionId transactionId,
            ICommand command)
        {
            return _playerManager.ExecuteCommand(command, transactionId.Value);
        }
    }
}
