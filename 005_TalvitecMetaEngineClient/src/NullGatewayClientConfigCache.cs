/*
 * Config cache that stores nothing: every lookup reports None, and every save or remove completes
 * at once. With this cache, ConfigApi fetches each config from the server on every Get. Its
 * private constructor leaves Instance as the only object.
 */
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;

namespace Talvitec.Meta.Engine.Client
{
    public sealed class NullGatewayClientConfigCache : IGatewayClientConfigCache
    {
        public static readonly NullGatewayClientConfigCache Instance = new NullGatewayClientConfigCache();
        
        NullGatewayClientConfigCache() {}
        
        public Task<Maybe<GameConfigDto>> FindGameConfig(Version configVersion)
        {
            // A completed task lets callers await the lookup without any I/O.
            return Task.FromResult(Maybe<GameConfigDto>.None);
        }

        public Task SaveGameConfig(Versioned<GameConfigDto> config)
        {
            return Task.CompletedTask;
        }

        public Task SaveChunksMetaInfo(Version version, string splitId, int chunksCount)
        {
            return Task.CompletedTask;
        }

        public Task SaveChunk(int chunkIndex, byte[] chunkData)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Chunks are never kept, so this reports None even after SaveChunk or SaveChunksMetaInfo
        /// calls.
        /// </summary>
        public Task<Maybe<StoredChunks>> FindChunks()
        {
            return Task.FromResult(Maybe<StoredChunks>.None);
        }

        public Task RemoveChunks()
        {
            return Task.CompletedTask;
        }
    }
}
