/*
 * Implements the client meta API on top of a player manager and a gateway client, running most
 * player calls through shared pipelines from ConnectionConsts. Matchmaking and other-player
 * queries are delegated to two reconnecting wrappers that use the player manager as their
 * authorized connection. The constructor also starts a background thread that, while the game
 * runs, tracks the transport's connection flag, raises OnChangeConnectionState on each change and
 * pings the server every ten seconds to log a median round-trip time. HasConnection is written by
 * that thread and read by callers on other threads.
 */
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Api.Protocol.MatchMaking;
using Talvitec.Meta.Engine.Client;
using UnityEngine.Purchasing;

namespace Talvitec.Jas.Client.Meta
{
    using Core.EventsSystem;
    using Core.EventsSystem.Args;
    using Talvitec.Jas.Shared.Exceptions;
    using Talvitec.Jas.Shared.Logging;
    using Talvitec.Meta.Engine.Core.Auth;
    using Talvitec.Meta.Engine.Core.Commons;
    using Talvitec.Meta.Engine.Core.Engine.Flow;
    using Talvitec.Meta.Engine.Core.Engine.Model;
    using Talvitec.Meta.Engine.Transport;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;

    public class AutoReconnectMetaApi : IMetaApi
    {
        private readonly AutoReconnectOtherPlayersApi _otherPlayers;
        private readonly AutoReconnectMatchMakingApi  _matchMakingApi;

        private readonly GatewayClient       _gatewayClient;
        private readonly PlayerManager      _playerManager;
        private readonly IGatewayTransport _transport;

        /// <summary>
        /// Starts true, so the ping thread dispatches a change on its first pass only if the
        /// transport is disconnected at that point.
        /// </summary>
        public bool                                                 HasConnection        { get; private set; } = true;
        public GameEvent<GameEventSimpleArg<bool>>                  OnChangeConnectionState { get; } = new();

        private static readonly ILog     Log        = LogManager.CreateLog<AutoReconnectMetaApi>();
        private static readonly TimeSpan PingPeriod = TimeSpan.FromSeconds(10);

        public AutoReconnectMetaApi(IGatewayTransport transport, GatewayClient gatewayClient, PlayerManager playerManager)
        {
            _gatewayClient  = gatewayClient;
            _playerManager = playerManager;
            _transport      = transport;
            
            _otherPlayers = new AutoReconnectOtherPlayersApi(gatewayClient, playerManager);
            _matchMakingApi = new AutoReconnectMatchMakingApi(gatewayClient, playerManager);

            // As a background thread it does not keep the process alive; its loop ends once
            // IsGameRunChecker.GameIsRun turns false.
            new Thread(PingServerLoop)
            {
                Name         = "meta_ping",
                Priority     = System.Threading.ThreadPriority.Normal,
                IsBackground = true
            }.Start(this);
        }
        
        public IOtherPlayersApi OtherPlayers => _otherPlayers;
        public IMatchMakingApi  MatchMaking  => _matchMakingApi;
        

        public async Task<PlayerSnapshot> Auth(AuthFactors authFactors) {

            return
                await ConnectionConsts.RetryOnTimeoutPipeline.ExecuteAsync(async () => {
                    return await _playerManager.Auth(authFactors);
                });
        }

        public async Task<bool> Bind(AuthFactors authFactors) {

            return
                await ConnectionConsts.RetryOnTimeoutPipeline.ExecuteAsync(async () => {
                    return await _playerManager.Bind(authFactors);
                });
        }

        public async Task<PlayerSnapshot> Get(bool forceSync = false) {

            return
                await ConnectionConsts.RetryOnTimeoutPipeline.ExecuteAsync(async () => {
                    return await _playerManager.Get(forceSync);
                });
        }

        public async Task<PlayerSnapshot> ExecuteCommand<T>(T command, string transactionId = null) where T : ICommand {

            // The id is built once, outside the lambda, so every attempt the pipeline makes sends
            // the same transaction id.
            TransactionId txId = string.IsNullOrWhiteSpace (transactionId) ? TransactionId.Generate() : new TransactionId(transactionId);
            
            return
                await ConnectionConsts.RetryOnTimeoutPipeline.ExecuteAsync(async () => {
                    return await _playerManager.ExecuteCommand (command, txId);
                });
        }
        
        public async Task<PlayerSnapshot> Apply(TransactionId transaction)
        {
            // TryApply yields an empty Maybe when nothing is found; the pipeline's result is
            // unwrapped below, and an empty one becomes a JasException naming the transaction.
            Maybe<PlayerSnapshot> result =
                await ConnectionConsts.RetryUntilGetResult.ExecuteAsync(async () =>
                {
                    return await _playerManager.TryApply(transaction);
                });

            return result.TryGet(out PlayerSnapshot snapshot) 
                ? snapshot 
                : throw new JasException($"Can't apply transaction. Transaction {transaction.Value} not found");
        }

        public Task<PlayerSnapshot> HandlePurchase(Product product) {

            string receipt        = product.receipt;
            // Missing metadata gives a null currency code and an amount of 0 rather than an
            // exception.
            string currencyCode   = product.metadata?.isoCurrencyCode ?? default;
            double currencyAmount = (double?)product.metadata?.localizedPrice ?? default;

            return ConnectionConsts.RetryOnTimeoutPipeline.ExecuteAsync(() =>
            {
                return _playerManager.HandleReceipt (receipt, currencyCode, currencyAmount);
            });
        }

        /// <summary>
        /// Calls the player manager directly, with no pipeline and no reconnect.
        /// </summary>
        public Versioned<GameConfig> GetGameConfig()
        {
            return _playerManager.GetConfig();
        }

        public async Task<GetGameServersRpc.Response> GetGameServers()
        {
            // Reconnects through the player manager first, as the wrapper classes do, then queries
            // the gateway.
            await _playerManager.Reconnect();
            return await _gatewayClient.Matchmaking.GetGameServers();
        }

        private void PingServerLoop(object obj)
        {
            // pingBuffer holds the latest samples in arrival order; sorted is refilled on each
            // pass to find the median without allocating a new list.
            Queue<int> pingBuffer = new Queue<int>();
            List<int>  sorted     = new List<int>();
            Stopwatch  timer      = new Stopwatch();
            while (IsGameRunChecker.GameIsRun)
            {
                if (IsGameRunChecker.GameOnPause)
                {
                    // Samples from before a pause or a disconnect are dropped, so the median only
                    // reflects pings since the game resumed or the transport reconnected.
                    pingBuffer.Clear();
                    continue;
                }

                bool connected = _transport.Connected;
                if (HasConnection != connected)
                {
                    HasConnection = _transport.Connected;
                    OnChangeConnectionState.Dispatch(this, new(HasConnection));
                }

                if (!_transport.Connected)
                {
                    pingBuffer.Clear();
                    continue;
                }

                try
                {
                    timer.Restart();
                    // Blocks this thread until the ping completes; a failed ping throws and is
                    // swallowed below, so no sample is recorded for it.
                    _transport.Ping().Wait();
                    pingBuffer.Enqueue((int)timer.Elapsed.TotalMilliseconds);
                    // Dropping the oldest when the count reaches 10 keeps at most 9 samples; with
                    // 9 the median is sorted[4], the fifth smallest, and with 2 samples it is
                    // sorted[1], the larger one.
                    if (pingBuffer.Count == 10) pingBuffer.Dequeue();
                    sorted.Clear();
                    sorted.AddRange(pingBuffer);
                    sorted.Sort();
                    int median = sorted[sorted.Count / 2];
                    if (Log.IsDebugEnabled()) Log.Debug($"Meta ping median: {median}ms");
                }
                catch (Exception)
                {
                    //ignore
                }

                Thread.Sleep(PingPeriod);
            }
        }
    }
}
