/*
 * Public transport contract: connection control, ping, a notification event, and typed
 * request-response sends with an optional timeout, plus a resolver that maps a request type to its
 * RpcCode.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol;

namespace Talvitec.Meta.Engine.Transport
{
    public interface IGatewayTransport : IDisposable
    {
        bool Connected { get; }
        
        Task Connect();
        void Disconnect();
        Task Ping();

        event Action<object, DateTime> OnNotification;
        Task<TResponse> Send<TRequest, TResponse>(TRequest request, TimeSpan? requestTimeout = null);
    }
    
    public interface IRcpCodeResolver
    {
        RpcCode GetRpcCode(Type rpcType);
    }
}
