/*
 * Base for the gateway API groups. It holds the shared transport, forwards typed requests to it,
 * and gives subclasses a dispose hook plus a guard that throws once disposal has finished.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Transport;

namespace Talvitec.Meta.Engine.Client
{
    public abstract class GatewayApiBase : IDisposable
    {
        protected readonly IGatewayTransport Transport;
        
        volatile bool _disposed;

        protected GatewayApiBase(IGatewayTransport transport)
        {
            Transport = transport;
        }

        protected Task<TResponse> Send<TRequest, TResponse>(TRequest request, TimeSpan? requestTimeout = null)
        {
            return Transport.Send<TRequest, TResponse>(request, requestTimeout);
        }

        public void Dispose()
        {
            // After a completed dispose, later calls return here, so BeforeDispose does not run
            // again. The flag is set only after the hook returns, so a hook that throws leaves the
            // object not disposed.
            if (_disposed)
            {
                return;
            }
                
            BeforeDispose();
            _disposed = true;
        }

        protected virtual void BeforeDispose()
        {
        }

        protected void EnsureNotDisposed()
        {
            if(_disposed) throw new ObjectDisposedException("Lobby client already disposed.");
        }
    }
}
