/*
 * Manages an authorized player session over a gateway client. It connects and authenticates, then
 * binds any extra auth factors the server did not use. It keeps a client-side player copy in sync
 * and routes commands, receipts and transactions through the server before applying their results
 * to that copy. Syncing the player compares its game config version with the session config and,
 * on a mismatch, loads the config from a local cache or downloads it in chunks that are saved as
 * they arrive, so an interrupted download can resume. The auth factors remembered by Auth are
 * reused to re-authenticate whenever the connection has dropped, so Auth must succeed before
 * Reconnect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol.Config;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Transport;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Client {
    public class PlayerManager : IAuthorizedConnection {
        private readonly GatewayClient _client;
        private readonly PlayerOnClient _player;
        private readonly IGatewayClientConfigCache _configCache;
        /// <summary>
        /// Lets only one config load run at a time, so concurrent syncs cannot download or write
        /// the same cached chunks at once.
        /// </summary>
        private readonly SemaphoreSlim _gameConfigLoadLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Null until an Auth succeeds; Reconnect checks it before reusing the factors.
        /// </summary>
        private AuthFactors _usedAuthFactors;
        private Versioned<GameConfig> _sessionConfig;

        public PlayerManager(GatewayClient client,
                             IGatewayClientConfigCache configCache) {
            _client = client;
            _configCache = configCache;
            // The lambda lets the player copy request the current player from the server itself.
            _player = new PlayerOnClient(() => _client.Player.Get());
        }

        public async Task<PlayerSnapshot> Auth(AuthFactors authFactors) {
            if (!_client.Connected)
                await _client.Connect();

            var authResult = await _client.Player.Auth(authFactors, true);
            if (authResult is Authorized authorized) {
                _usedAuthFactors = authorized.UsedFactors;
                // Factors the caller passed but the server did not use, except internal ones, are
                // bound to the found player. For example, passing factors A and B when only A was
                // used binds B.
                var toBind = authFactors
                    .Where(it => !(it is InternalAuthFactor))
                    .Where(it => !_usedAuthFactors.Contains(it))
                    .ToList();

                if (toBind.Count > 0)
                    await _client.Player.Bind(new AuthFactors(toBind,
                                                              copy: true));

                // Syncing also loads the matching game config before the snapshot is returned.
                return await SyncPlayer();
            }

            if (authResult is PlayerNotFound)
                throw new MetaEngineException(ErrorCode.AuthPlayerNotFound, "Player not found.");

            if (authResult is AmbiguousPlayers ambiguousPlayers)
                throw new AuthAmbiguousPlayersException(ambiguousPlayers.Players);

            // Reached for any auth result type other than the three handled above.
            throw new InvalidOperationException("Unexpected were code reached.");
        }

        public async Task<bool> Bind(AuthFactors authFactors) {
            if (!_client.Connected)
                await _client.Connect();

            var rpcResult = await _client.Player.Bind(authFactors);
            // Only whether the bind call succeeded is reported; the local player copy is not
            // resynced.
            return rpcResult.IsSuccess;
        }

        public async Task<PlayerSnapshot> Get(bool forceSync = false) {
            // Without forceSync the local copy is returned with no network call.
            if (!forceSync)
                return _player.GetPlayer();

            await ReconnectIfRequired();
            return await SyncPlayer();
        }

        public async Task<PlayerSnapshot> ExecuteCommand<T>(
            T command, TransactionId? transactionId = default) where T : ICommand {

            await ReconnectIfRequired();
            var result = await _client.Player.ExecuteCommand(command, transactionId);
            // The server's result is applied to the local copy so it matches server state.
            return await _player.ApplyCommandResult(result);
        }

        public async Task<PlayerSnapshot> HandleReceipt(string receipt,
                                                        string localizedIsoCurrencyCode,
                                                        double localizedPrice) {

            await ReconnectIfRequired();
            var result = await _client.Player.HandleReceipt(receipt, localizedIsoCurrencyCode, localizedPrice);
            return await _player.ApplyCommandResult(result);
        }

        /// <summary>
        /// Only looks the transaction up; unlike TryApply, it leaves the local player unchanged.
        /// </summary>
        public async Task<Maybe<CommandResult>> FindTransaction(TransactionId transactionId) {
            await ReconnectIfRequired();
            return await _client.Player.FindTransaction(transactionId);
        }

        /// <summary>
        /// Unlike TryApply, this uses GetTransaction and has no path for a missing transaction.
        /// </summary>
        public async Task<PlayerSnapshot> Apply(TransactionId transactionId) {
            await ReconnectIfRequired().ConfigureAwait(false);
            var result = await _client.Player.GetTransaction(transactionId).ConfigureAwait(false);
            return await _player.ApplyCommandResult(result).ConfigureAwait(false);
        }

        public async Task<Maybe<PlayerSnapshot>> TryApply(TransactionId transactionId) {
            await ReconnectIfRequired().ConfigureAwait(false);
            var maybe = await _client.Player.FindTransaction(transactionId).ConfigureAwait(false);
            if (!maybe.TryGet(out var result)) 
                return Maybe<PlayerSnapshot>.None;
            
            return Maybe.Some(await _player.ApplyCommandResult(result).ConfigureAwait(false));
        }

        /// <summary>
        /// Returns the config set by the last sync, which can lag the server until the next sync.
        /// </summary>
        public Versioned<GameConfig> GetConfig() {
            return _sessionConfig;
        }

        /// <summary>
        /// Rebuilding the connection reruns Auth, which also resyncs the player and config; nothing
        /// happens if still connected.
        /// </summary>
        public Task Reconnect() {
            if (_usedAuthFactors == null)
                throw new MetaEngineException("Can't reconnect on not authorized connection.");
            return ReconnectIfRequired();
        }

        private async Task<PlayerSnapshot> SyncPlayer() {
            var player = await _client.Player.Get();
            var configVersion = player.PlayerSnapshot.Value.GameConfigVersion;
            // Config is reloaded only when the player's version differs, so syncs on the same
            // version reuse it.
            if (_sessionConfig.Version != configVersion) {
                var gameConfig = await LoadChunkedConfig(configVersion, 5);
                _sessionConfig = new Versioned<GameConfig>(gameConfig, configVersion);
            }

            _player.SetPlayer(player.PlayerSnapshot, _sessionConfig);
            return _player.GetPlayer();
        }

        private async Task<GameConfig> LoadChunkedConfig(Version version, int maxRetries) {
            await _gameConfigLoadLock.WaitAsync();
            try {
                // A complete cached config of this exact version skips the download.
                if ((await _configCache.FindGameConfig(version)).TryGet(out var config))
                    return DtoToModelConverter.CreateGameConfig(config);

                Exception exception = null;
                var chunks = new List<byte[]>();
                // Partial chunks from an earlier download are reused only for the same version;
                // otherwise they are dropped and storedChunks is nulled so meta info is fetched
                // again.
                if ((await _configCache.FindChunks()
                    .ConfigureAwait(continueOnCapturedContext: false)).TryGet(out var storedChunks)) {
                    if (storedChunks.Version == version) {
                        chunks.AddRange(storedChunks.Chunks);
                    }
                    else {
                        storedChunks = null;
                        await _configCache.RemoveChunks()
                            .ConfigureAwait(continueOnCapturedContext: false);
                    }
                }

                for (int attempt = 0; attempt < maxRetries; attempt++) {
                    try {
                        // load meta info
                        if (storedChunks == null) {
                            var response = await _client.Config.GetChunk(version, 0)
                                .ConfigureAwait(continueOnCapturedContext: false);
                            storedChunks = new StoredChunks(version, response.SplitId, response.ChunksCount, Array.Empty<byte[]>());
                            await _configCache
                                .SaveChunksMetaInfo(version, response.SplitId, response.ChunksCount)
                                .ConfigureAwait(continueOnCapturedContext: false);
                            await _configCache
                                .SaveChunk(0, response.Chunk)
                                .ConfigureAwait(continueOnCapturedContext: false);
                            
                            chunks.Add(response.Chunk);
                        }

                        var chunksCount = storedChunks.ChunksCount;
                        // Resumes at the number of chunks already held; with 3 of 8 held, chunks 3
                        // to 7 are fetched.
                        for (var chunk = chunks.Count; chunk < chunksCount; chunk++) {
                            var response = await _client.Config.GetChunk(version, chunk);
                            // A changed split id means the config was split differently, so held
                            // chunks cannot be mixed with new ones; all are cleared and the next
                            // attempt starts again from chunk 0.
                            if (!String.Equals(storedChunks.SplitId, response.SplitId)) {
                                storedChunks = null;
                                chunks.Clear();
                                await _configCache.RemoveChunks()
                                    .ConfigureAwait(continueOnCapturedContext: false);
                                break;
                            }

                            await _configCache.SaveChunk(chunk, response.Chunk)
                                .ConfigureAwait(continueOnCapturedContext: false);
                            chunks.Add(response.Chunk);
                        }
                    }
                    catch (Exception e) {
                        // The error is kept and thrown if no attempt completes; a dropped
                        // connection is reconnected and re-authenticated before the next attempt.
                        exception = e;
                        if (!_client.Connected) {
                            await _client.Connect();
                            await _client.Player.Auth(_usedAuthFactors, true);
                        }
                        continue;
                    }

                    // An attempt cut short by a split id change leaves storedChunks null or the
                    // list short, so it is retried.
                    if (storedChunks == null || chunks.Count != storedChunks.ChunksCount)
                        continue;

                    // Once complete, the chunk cache is cleared because the whole config is cached
                    // by version below.
                    await _configCache.RemoveChunks()
                        .ConfigureAwait(continueOnCapturedContext: false);

                    // Chunks are joined in index order, then deserialized as compressed
                    // MessagePack.
                    var gameConfigDataBytes = SpliceChunks(chunks);
                    var configDto = MsgPackSerializer.Instance.DeserializeWithCompression<GameConfigDto>(gameConfigDataBytes);
                    var gameConfigResult = DtoToModelConverter.CreateGameConfig(configDto);
                    await _configCache.SaveGameConfig(new Versioned<GameConfigDto>(configDto, version))
                        .ConfigureAwait(continueOnCapturedContext: false);

                    return gameConfigResult;
                }

                if (exception != null)
                    throw exception;

                // Reached when every attempt ended on a split id change with no exception.
                throw new InvalidOperationException("Game config not loaded");
            }
            finally {
                _gameConfigLoadLock.Release();
            }
        }

        private static byte[] SpliceChunks(List<byte[]> chunks) {
            // Chunks of 4, 4 and 2 bytes give a 10-byte array with the chunks at offsets 0, 4 and
            // 8.
            var data = new byte[chunks.Sum(c => c.Length)];
            var offset = 0;
            for (var i = 0; i < chunks.Count; i++) {
                var chunk = chunks[i];
                Array.Copy(chunk, 0, data, offset, chunk.Length);
                offset += chunk.Length;
            }

            return data;
        }

        private async Task ReconnectIfRequired() {
            // When disconnected, a full Auth is rerun, which also resyncs the player and config.
            if (_client.Connected) return;
            await Auth(_usedAuthFactors);
        }
    }
}
