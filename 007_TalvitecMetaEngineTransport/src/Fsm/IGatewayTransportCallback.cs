/*
 * Receives decoded inbound messages and errors raised while connecting or connected.
 */
using System;

namespace Talvitec.Meta.Engine.Transport.Fsm
{
    public interface IGatewayTransportCallback
    {
        void OnMessageReceived(ArraySegment<byte> messageBytes);

        void OnError(Exception exception);
    }
}
