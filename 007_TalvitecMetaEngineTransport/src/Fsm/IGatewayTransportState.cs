/*
 * Behaviour of one connection phase; the disconnected, connecting and connected states each
 * implement these operations differently.
 */
using System;
using System.Threading.Tasks;

namespace Talvitec.Meta.Engine.Transport.Fsm
{
    public interface IGatewayTransportState
    {
        bool Connected { get; }

        Task Connect();
        void Disconnect(string reason);
        void Send(ArraySegment<byte> messageBytes);
    }
}
