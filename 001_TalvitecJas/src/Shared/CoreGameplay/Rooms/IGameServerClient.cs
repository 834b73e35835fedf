using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Rooms
{
    /// <summary>
    /// The game server's way to the meta server: runs a meta command for the given players under
    /// one transaction.
    /// </summary>
    public interface IGameServerClient
    {
        Task ExecutePlayerCommand(IEnumerable<PlayerId> playerIds, TransactionId transactionId, ICommand command);
    }
}
