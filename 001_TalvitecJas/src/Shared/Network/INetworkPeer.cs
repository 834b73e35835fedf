using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.Network
{
    /// <summary>
    /// One end of a game connection: sends messages or raw serialized bytes, reliably or not.
    /// </summary>
    public interface INetworkPeer
    {
        bool Connected { get; }

        Maybe<int> Mtu { get; }

        Maybe<int> Ping { get; }

        void Disconnect(string reason);

        void SendUnreliable<TMessage>(TMessage message) where TMessage : INetworkMessage;

        void SendUnreliable(byte[] buff, int length);

        void SendReliable<TMessage>(TMessage message) where TMessage : INetworkMessage;

        void SendReliable(byte[] buff, int length);
    }
}
