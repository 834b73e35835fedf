/*
 * Writes the client's replicated entities into network messages and sends them to the server. Each
 * Execute first applies auto replications. Then, until the server context's game reports initial
 * data as received, it sends every replicated entity's Init set over the reliable channel. Finally
 * it stamps the local player's ClientRemoteTimeComponent and sends the Public sets unreliably.
 * Both sends need a known MTU and recycle each message after sending it, and the per-call message
 * list is always cleared in a finally block.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ReplicateClientStateToServerSystem : ReplicationWriteSystemBase<ClientContext, ClientEntity>, IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ReplicateClientStateToServerSystem>();
        private readonly Contexts _contexts;
        private readonly ITimeService _time;
        private readonly IClientToServerConnection _connection;

        /// <summary>
        /// Shared buffers refilled on every send; _messages receives whatever CreateMessage builds
        /// during one call.
        /// </summary>
        private readonly List<ClientEntity> _reusableEntities = new List<ClientEntity>();
        private readonly List<NetSyncState> _messages = new List<NetSyncState>();
        private readonly IGroup<ClientEntity> _syncEntities;
        private readonly CcgActorId _playerActorId;

        /// <summary>
        /// Latches to true once the server has confirmed initial data, after which Init messages
        /// stop.
        /// </summary>
        private bool _initDataReceived;

        public ReplicateClientStateToServerSystem(
            Contexts contexts,
            ITimeService time,
            IClientToServerConnection connection,
            NetSyncStateFrameSequence frameSequence,
            CcgActorId playerActorId)
            : base(
                contexts.client,
                a => a.replicationManager,
                ReplicationScheme.Rules,
                a => a.ClientReplication,
                a => a.ClientMatcher,
                _ => ReplicationKind.Public,
                frameSequence)
        {
            _contexts = contexts;
            _connection = connection;
            _playerActorId = playerActorId;
            _time = time;
            _syncEntities = contexts.client.GetGroup(ClientMatcher.Replication);
        }

        /// <summary>
        /// Maps a shortcut to this context's component index, which is the client index.
        /// </summary>
        protected override int ComponentIndex(
            ComponentTypeShortcut componentTypeShortcut)
        {
            return componentTypeShortcut.ClientIndex;
        }

        public void Execute()
        {
            // Auto replications are applied before either message is built in the same call.
            ApplyAutoReplications();
            SendInitialData();
            SendClientState();
        }

        private void SendInitialData()
        {
            // Init messages are sent again on every call until the server flag is seen, not just
            // once.
            if (IsInitialDataReceivedOnServer())
            {
                return;
            }

            if (!_connection.Mtu.TryGet(out var mtu))
            {
                return;
            }

            // Every entity in the Replication group is included, and CreateMessage reads each
            // one's Init set.
            _syncEntities.GetEntities(_reusableEntities);

            try
            {
                CreateMessage(
                    _reusableEntities,
                    ReplicationKind.Init,
                    a => a.replication.Init,
                    mtu,
                    true,
                    _messages);

                foreach (var message in _messages)
                {
                    _connection.SendReliable(message);
                    message.Recycle();
                }
            }
            finally
            {
                _messages.Clear();
            }
        }

        private void SendClientState()
        {
            if (!_connection.Mtu.TryGet(out var mtu))
            {
                return;
            }

            // Without the server-context entity for the System actor there is no server time to
            // echo, so the state send and the shot frame reset are both skipped.
            var serverEntity = _contexts.server.GetEntityWithActor(CcgActorId.System);
            if (serverEntity == null)
            {
                return;
            }

            var localPlayerEntity = _contexts.client.GetEntityWithActor(_contexts.client.localPlayer.Id);

            // time is the client's clock, frame counts passes through this step, and serverTime
            // echoes the time held by the server context's System entity. AddReplication then
            // marks the component Public so that it is part of this send.
            var clientRemoteTimeComponent = localPlayerEntity.GetOrAdd<ClientRemoteTimeComponent>();
            clientRemoteTimeComponent.time = _time.TimeSinceStart;
            clientRemoteTimeComponent.frame += 1;
            clientRemoteTimeComponent.serverTime = serverEntity.clientRemoteTime.time;
            localPlayerEntity.AddReplication<ClientRemoteTimeComponent>(ReplicationKind.Public);

            _syncEntities.GetEntities(_reusableEntities);

            try
            {
                CreateMessage(
                    _reusableEntities,
                    ReplicationKind.Public,
                    a => a.replication.Public,
                    mtu,
                    false,
                    _messages);

                foreach (var message in _messages)
                {
                    _connection.SendUnreliable(message);
                    message.Recycle();
                }
            }
            finally
            {
                _messages.Clear();
            }

            // Runs only after this call's messages have been built and sent.
            ShootingManager.ResetShotFrame(_contexts, _playerActorId);
        }

        private bool IsInitialDataReceivedOnServer()
        {
            // Once true, the result is cached and the server context is no longer read.
            if (_initDataReceived)
            {
                return true;
            }
            
            if (!_contexts.server.hasGame)
            {
                return false;
            }

            // The debug log is written only on the call where the flag first turns true.
            _initDataReceived = _contexts.server.game.initialDataReceived;
            if (_initDataReceived)
            {
                Log.Debug("Initial data was received on server");
            }

            return _initDataReceived;
        }
    }
}
