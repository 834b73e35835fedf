/*
 * Ties the gateway client's lifetime to application quit. On the quit event, the handler
 * unsubscribes itself, so it runs once, and then disposes the client.
 */
using Talvitec.Jas.Client.Utils;
using Talvitec.Meta.Engine.Client;

namespace Talvitec.Jas.Client.Meta
{
    public sealed class GatewayClientDisposer
    {
        private readonly GatewayClient _client;

        public GatewayClientDisposer(GatewayClient client)
        {
            _client = client;
            ApplicationQuitEventProvider.AppQuit += OnAppQuit;
        }

        private void OnAppQuit()
        {
            ApplicationQuitEventProvider.AppQuit -= OnAppQuit;
            _client.Dispose();
        }
    }
}
