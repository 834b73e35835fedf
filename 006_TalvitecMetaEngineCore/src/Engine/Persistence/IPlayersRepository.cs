using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence
{
    /// <summary>
    /// Stores players as transactions and occasional snapshots.
    /// </summary>
    public interface IPlayersRepository
    {
        Maybe<PersistedPlayer> FindPlayerById(PlayerId playerId);
        Maybe<Transaction> FindTransaction(PlayerId playerId, TransactionId transactionId);
        /// <summary>
        /// Saves the operations together; they must hold one SaveTransactionOperation.
        /// </summary>
        void SaveTransaction(PlayerId playerId, IReadOnlyCollection<ITransactionOperation> operations);
        void SaveSnapshot(PlayerId playerId, PlayerSnapshot snapshot, Transaction transaction);
        Task Delete(PlayerId playerId);
    }
}
