/*
 * Two transaction operations in a visitor scheme: each keeps its payload in a readonly field, and
 * Accept calls the visitor's Visit overload for its own type, so the visitor chooses its handling
 * by operation kind.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence
{
    public class SaveTransactionOperation : ITransactionOperation
    {
        public readonly Transaction Transaction;

        public SaveTransactionOperation(Transaction transaction)
        {
            Transaction = transaction;
        }

        public void Accept(ITransactionOperationVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public class UpdatePlayerNameOperation : ITransactionOperation
    {
        public readonly string NewPlayerName;

        public UpdatePlayerNameOperation(string newPlayerName)
        {
            NewPlayerName = newPlayerName;
        }

        public void Accept(ITransactionOperationVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
