/*
 * Drives client-to-server sending on every frame while connected. The metadata and RPC systems run
 * on every such frame, while the AI replication setup and client state replication run only when a
 * countdown of timeBetweenSends seconds has run out. While not connected nothing is sent and the
 * countdown is zeroed, so the first connected frame sends state at once.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    public class ClientToServerReplicationScope : IExecuteSystem
    {
        private readonly AiClientConfigureReplication _aiClientConfigureReplication;
        private readonly ReplicateMetaDataFromClientToServer _sendMetaData;
        private readonly ReplicateClientStateToServerSystem _replicateClientStateToServerSystem;
        private readonly ClientSendRpcSystem _sendRpcSystem;
        private readonly IClientToServerConnection _connection;
        private readonly ITimeService _timeService;

        private readonly float _timeBetweenSends;

        private float _sendTimeout;
        private int _sendMetaDataAttempts;

        public ClientToServerReplicationScope(
            IClientToServerConnection connection,
            ITimeService timeService,
            AiClientConfigureReplication aiClientConfigureReplication,
            ReplicateMetaDataFromClientToServer sendMetaDataSystem,
            ReplicateClientStateToServerSystem replicateClientStateToServerSystem,
            ClientSendRpcSystem sendRpcSystem,
            float timeBetweenSends)
        {
            _connection = connection;
            _timeService = timeService;
            _sendMetaData = sendMetaDataSystem;
            _aiClientConfigureReplication = aiClientConfigureReplication;
            _replicateClientStateToServerSystem = replicateClientStateToServerSystem;
            _sendRpcSystem = sendRpcSystem;
            _timeBetweenSends = timeBetweenSends;
        }

        public void Execute()
        {
            if (_connection.ConnectionState != ConnectionState.Connected)
            {
                _sendTimeout = 0.0f;
                return;
            }

            _sendMetaData.Execute();
            _sendRpcSystem.Execute();

            // The countdown is refilled rather than carried over, so leftover time is dropped.
            // With timeBetweenSends 0.1 and 0.033 s frames the countdown goes -0.033 (send, reset
            // to 0.1), 0.067, 0.034, 0.001, then -0.032 (send), so state goes out every fourth
            // frame.
            _sendTimeout -= _timeService.TimeSinceLastFrameSeconds;
            if (_sendTimeout > 0.0f)
            {
                return;
            }

            _sendTimeout = _timeBetweenSends;

            // AI replication configuration runs before the client state is written, in the same
            // sending frame.
            _aiClientConfigureReplication.Execute();
            _replicateClientStateToServerSystem.Execute();
        }
    }
}
