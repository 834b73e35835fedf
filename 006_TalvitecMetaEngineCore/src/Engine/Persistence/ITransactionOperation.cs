namespace Talvitec.Meta.Engine.Core.Engine.Persistence
{
    /// <summary>
    /// One part of what IPlayersRepository.SaveTransaction stores in one go.
    /// </summary>
    public interface ITransactionOperation
    {
        void Accept(ITransactionOperationVisitor visitor);
    }
}
