/*
 * Ties a pending request id to the task returned to the caller, keeping the expected response type
 * and a stopwatch started at construction, so the timeout thread can compare the time since
 * registration with the timeout.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

using Talvitec.Meta.Engine.Api.Protocol;

namespace Talvitec.Meta.Engine.Transport
{
    public class GatewayTransportRequestCallback<TResponse> : IGatewayTransportRequestCallback
    {
        private readonly Stopwatch                              _timeSinceScheduled;
        private readonly TaskCompletionSource<TResponse> _callback;

        public RequestId RequestId { get; }
        public Type      ResponseType => typeof(TResponse);
        public TimeSpan  Elapsed => _timeSinceScheduled.Elapsed;
        public TimeSpan  Timeout { get; }

        public GatewayTransportRequestCallback(RequestId requestId, TaskCompletionSource<TResponse> callback, TimeSpan timeout)
        {
            _callback           = callback;
            Timeout             = timeout;
            _timeSinceScheduled = Stopwatch.StartNew();
            RequestId          = requestId;
        }

        /// <summary>
        /// The untyped response is cast to TResponse, so a mismatched object throws
        /// InvalidCastException; SetResult and SetException throw if the task is already completed.
        /// </summary>
        public void Complete(object? response) { _callback.SetResult((TResponse) response!); }
        public void Fail(Exception exception)  { _callback.SetException(exception); }
    }
}
