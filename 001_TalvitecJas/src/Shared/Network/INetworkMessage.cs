namespace Talvitec.Jas.Shared.Network
{
    /// <summary>
    /// A top-level network message. NetworkMessageFactory finds message types by this interface
    /// and gets instances from their static Get; a message goes back to its pool with Recycle.
    /// </summary>
    public interface INetworkMessage : INetworkObject, IRecyclable
    {
        /// <summary>
        /// Copies the message; a message's copy is a message.
        /// </summary>
        new INetworkMessage Clone() => (INetworkMessage) ((INetworkObject) this).Clone();
    }
}
