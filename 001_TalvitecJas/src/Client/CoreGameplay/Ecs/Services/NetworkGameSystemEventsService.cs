/*
 * Collects the system events for one step. Player events and network events are buffered
 * separately, and GetEvents merges them into one reused output list. On each call it pulls fresh
 * events from the network provider, emits player events before network events, and then empties
 * both buffers so no event is returned twice. Events deferred through the constructor are
 * delivered by the first GetEvents call.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    public sealed class NetworkGameSystemEventsService : ISystemEventsService
    {
        private readonly CcgNetworkEventsProvider _networkEventsProvider;

        private readonly List<ICcgSystemEvent> _playerEvents = new List<ICcgSystemEvent>();
        private readonly List<ICcgSystemEvent> _networkEvents = new List<ICcgSystemEvent>();
        /// <summary>
        /// Reused on every GetEvents call, so the collection a caller receives is rewritten by the
        /// next call.
        /// </summary>
        private readonly List<ICcgSystemEvent> _output = new List<ICcgSystemEvent>();

        public NetworkGameSystemEventsService(
            CcgNetworkEventsProvider networkEventsProvider,
            IEnumerable<ICcgSystemEvent> deferredPlayerEvents,
            IEnumerable<ICcgSystemEvent> deferredNetworkEvents)
        {
            _networkEventsProvider = networkEventsProvider;
            // Nothing else in this class adds to _playerEvents, so deferred player events appear
            // only in the first GetEvents result.
            _playerEvents.AddRange(deferredPlayerEvents);
            _networkEvents.AddRange(deferredNetworkEvents);
        }

        public IReadOnlyCollection<ICcgSystemEvent> GetEvents()
        {
            // Clearing at the start rather than the end keeps the previously returned collection
            // readable until the next call.
            _output.Clear();

            ReceiveNetworkEvents();
            // Player events come first, then network events. Within the network part, deferred
            // events come before newly received ones because the receive step appends to the
            // buffer.
            _output.AddRange(_playerEvents);
            _output.AddRange(_networkEvents);

            _playerEvents.Clear();
            _networkEvents.Clear();
            return _output;
        }

        private void ReceiveNetworkEvents()
        {
            _networkEvents.AddRange(_networkEventsProvider.ReceiveNetworkEvents());
        }
    }
}
