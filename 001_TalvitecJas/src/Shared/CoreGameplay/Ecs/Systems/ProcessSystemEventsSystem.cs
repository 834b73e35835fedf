/*
 * Client system that drains system events each frame and dispatches each one through this visitor.
 * Connect and disconnect events update the game entity's NetworkStatus; network events become new
 * network entities carrying a cloned message. Initialize must run before Execute: it caches the
 * game entity, throws if there is none, and starts the status as disconnected with zero counts.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems
{
    public class ProcessSystemEventsSystem : IInitializeSystem, IExecuteSystem, ICcgSystemEventVisitor
    {
        private static readonly ILog Log = LogManager.CreateLog<ProcessSystemEventsSystem>();

        private readonly ITimeService _timeService;
        private readonly ISystemEventsService _eventsService;
        private readonly Contexts _contexts;

        private ClientEntity _game;

        public ProcessSystemEventsSystem(Contexts contexts, ISystemEventsService eventsService, ITimeService timeService)
        {
            _contexts = contexts;
            _eventsService = eventsService;
            _timeService = timeService;
        }

        public void Initialize()
        {
            _game = _contexts.client.gameEntity ?? throw new JasException("Game identity entity not found.");
            _game.ReplaceNetworkStatus(false, 0, 0);
        }

        public void Execute()
        {
            foreach (ICcgSystemEvent @event in _eventsService.GetEvents())
            {
                @event.Accept(this);
                // Events are recycled right after their visit, which is why the network entity
                // gets a clone instead of the event's own message.
                @event.Recycle();
            }

            // Adds frame time in place. Every connect or disconnect resets it to zero, so it
            // measures time since the last state change.
            _game.networkStatus.timeInState += _timeService.TimeSinceLastFrameSeconds;
        }

        public void Visit(CcgClientConnected @event)
        {
            // A repeated connect is logged and ignored, leaving the count unchanged.
            if (_game.hasNetworkStatus &&
                _game.networkStatus.connected)
            {
                Log.Warn("Unexpected \"Connected\" events on already connected client");
                return;
            }

            int connectionsCount = _game.hasNetworkStatus ? _game.networkStatus.connectionsCount : 0;

            // Only connects raise the count: connect, disconnect, connect gives 2.
            _game.ReplaceNetworkStatus(true, 0, connectionsCount + 1);
        }

        public void Visit(CcgClientDisconnected @event)
        {
            if (_game.hasNetworkStatus && !_game.networkStatus.connected)
            {
                Log.Warn("Unexpected \"Disconnected\" events on already disconnected client");
                return;
            }

            int connectionsCount = _game.hasNetworkStatus ? _game.networkStatus.connectionsCount : 0;

            // A disconnect resets the state timer but keeps the connection count.
            _game.ReplaceNetworkStatus(false, 0, connectionsCount);
        }

        public void Visit(CcgNetworkEvent @event)
        {
            var msg = @event.NetMessage;

            _contexts.network.CreateEntity().AddNetworkMessage((INetworkMessage) msg.Clone());
        }
    }
}
