/*
 * Describes a pending request that is waiting for a reply: its id, expected response type, elapsed
 * time and timeout, and how to complete or fail it.
 */
using System;
using Talvitec.Meta.Engine.Api.Protocol;

namespace Talvitec.Meta.Engine.Transport
{
    public interface IGatewayTransportRequestCallback
    {
        RequestId RequestId { get; }
        Type ResponseType { get; }
        TimeSpan Elapsed { get; }
        TimeSpan Timeout { get; }

        void Complete(object response);
        void Fail(Exception exception);
    }
}
