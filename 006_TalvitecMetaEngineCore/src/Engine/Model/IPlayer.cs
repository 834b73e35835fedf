namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    /// <summary>
    /// A player or its snapshot.
    /// </summary>
    public interface IPlayer
    {
        string Name { get; }
        IWallet Wallet { get; }
    }
}
