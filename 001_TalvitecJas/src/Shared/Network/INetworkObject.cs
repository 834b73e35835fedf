using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network
{
    /// <summary>
    /// A value that travels over the network: it writes itself to a writer, reads itself back from
    /// a reader in the same order, and copies itself.
    /// </summary>
    public interface INetworkObject
    {
        INetworkObject Clone();

        void ReadFrom(IDataReader reader);

        void WriteTo(IDataWriter writer);
    }
}
