/*
 * Checks how PlayerManager loads the game config through its cache while a player authenticates.
 * MemoryConfigCache keeps chunk metadata, chunks and whole configs in memory, and its OnFindChunks
 * hook lets a test act at the moment stored chunks are looked up. One test leaves chunks of a
 * stale split and expects them dropped and the config downloaded and saved whole; the other drops
 * the connection during that lookup and expects the load to finish.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.TestKit;
using Xunit;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace TalvitecMetaEngineClient.Tests
{
    public class ConfigChunksTests
    {
        /// <summary>
        /// Holds what PlayerManager stores between runs, as a device's file cache would.
        /// </summary>
        private sealed class MemoryConfigCache : IGatewayClientConfigCache
        {
            /// <summary>
            /// Null means no chunks are stored.
            /// </summary>
            public StoredChunks Chunks;
            public readonly Dictionary<Version, GameConfigDto> Configs = new();
            /// <summary>
            /// Invoked on each FindChunks when set.
            /// </summary>
            public Action OnFindChunks;

            public Task<Maybe<GameConfigDto>> FindGameConfig(Version version) =>
                Task.FromResult(Configs.TryGetValue(version, out var dto) ? Maybe.Some(dto) : Maybe<GameConfigDto>.None);
            public Task SaveGameConfig(Versioned<GameConfigDto> config) { Configs[config.Version] = config.Value; return Task.CompletedTask; }
            public Task SaveChunksMetaInfo(Version version, string splitId, int chunksCount)
            {
                // New metadata replaces any stored chunks with an empty list that SaveChunk then
                // fills.
                Chunks = new StoredChunks(version, splitId, chunksCount, new List<byte[]>());
                return Task.CompletedTask;
            }
            public Task SaveChunk(int chunkIndex, byte[] chunkData) { ((List<byte[]>)Chunks.Chunks).Add(chunkData); return Task.CompletedTask; }
            public Task<Maybe<StoredChunks>> FindChunks()
            {
                OnFindChunks?.Invoke();
                return Task.FromResult(Chunks == null ? Maybe<StoredChunks>.None : Maybe.Some(Chunks));
            }
            public Task RemoveChunks() { Chunks = null; return Task.CompletedTask; }
        }

        [Fact]
        public async Task Chunks_of_an_older_split_are_dropped_and_the_config_downloaded_again()
        {
            // The stored set claims 2 chunks of split old-split but holds only one.
            var cache = new MemoryConfigCache { Chunks = new StoredChunks(new Version(7), "old-split", 2, new List<byte[]> { new byte[] { 1, 2, 3 } }) };
            var weapon = new BlueprintBuilder().WithId("rifle").Build();
            using var gateway = new TestGateway(GameConfig.Empty.AddBlueprint(weapon), cache);

            await gateway.Player.Auth(new AuthFactors(new IAuthFactor[] { InternalAuthFactor.Generate() }));

            Assert.True(gateway.Player.GetConfig().Value.Blueprints.TryGetById(BlueprintId.ValueOf("rifle"), out _));
            // The stale chunks are removed.
            Assert.Null(cache.Chunks);
            // The whole config is saved under version 7.
            Assert.True(cache.Configs.ContainsKey(new Version(7)));
        }

        [Fact]
        public async Task A_connection_lost_while_the_config_loads_is_restored_and_the_load_goes_on()
        {
            var cache = new MemoryConfigCache();
            var weapon = new BlueprintBuilder().WithId("rifle").Build();
            using var gateway = new TestGateway(GameConfig.Empty.AddBlueprint(weapon), cache);
            cache.OnFindChunks = () =>
            {
                // Clearing the hook first means only the first lookup disconnects.
                cache.OnFindChunks = null;
                gateway.Client.Disconnect();
            };

            var auth = gateway.Player.Auth(new AuthFactors(new IAuthFactor[] { InternalAuthFactor.Generate() }));

            // A 10-second delay bounds the wait, so a stalled load fails the test instead of
            // hanging it.
            Assert.Same(auth, await Task.WhenAny(auth, Task.Delay(TimeSpan.FromSeconds(10))));
            await auth;
            Assert.True(gateway.Client.Connected);
            Assert.True(gateway.Player.GetConfig().Value.Blueprints.TryGetById(BlueprintId.ValueOf("rifle"), out _));
        }
    }
}
