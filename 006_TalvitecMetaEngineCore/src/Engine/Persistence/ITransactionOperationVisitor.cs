/*
 * Visitor with no result over the transaction operations: saving, and updating a player name.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Persistence
{
    public interface ITransactionOperationVisitor
    {
        void Visit(SaveTransactionOperation operation);
        void Visit(UpdatePlayerNameOperation operation);
    }
}
