/*
 * Fetches game configs over the gateway transport. A version found in the client cache is served
 * from there; otherwise it is requested from the server and the received DTO is saved under that
 * version. Chunk requests go straight to the transport and never touch the cache.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol.Config;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Transport;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;
using GetConfigChunkRequest = Talvitec.Meta.Engine.Api.Protocol.Config.GetConfigChunkRpc.Request;
using GetConfigChunkResponse = Talvitec.Meta.Engine.Api.Protocol.Config.GetConfigChunkRpc.Response;
using GetConfigRequest = Talvitec.Meta.Engine.Api.Protocol.Config.GetConfigRpc.Request;
using GetConfigResponse = Talvitec.Meta.Engine.Api.Protocol.Config.GetConfigRpc.Response;

namespace Talvitec.Meta.Engine.Client
{
    public class ConfigApi : GatewayApiBase
    {
        readonly IGatewayClientConfigCache _cache;

        public ConfigApi(IGatewayTransport transport, IGatewayClientConfigCache cache) : base(transport)
        {
            _cache = cache;
        }

        public async Task<GameConfig> Get(Version version, TimeSpan? timeout = null)
        {
            // A cache hit skips the network call entirely, but the cached DTO is still converted
            // into a new model on every call.
            var maybeConfigDto = await _cache.FindGameConfig(version);
            if (maybeConfigDto.TryGet(out var configDto))
            {
                return DtoToModelConverter.CreateGameConfig(configDto);
            }

            var response = await Send<GetConfigRequest, GetConfigResponse>(new GetConfigRequest {Version = version.Value}, timeout);
            var config = DtoToModelConverter.CreateGameConfig(response.ConfigDto);
            // Conversion runs before saving, so a DTO that throws during conversion is never
            // cached. The entry is keyed by the requested version, not by anything read from the
            // response.
            await _cache.SaveGameConfig(new Versioned<GameConfigDto>(response.ConfigDto, version));
            return config;
        }

        public Task<GetConfigChunkResponse> GetChunk(Version version, int chunkIndex, TimeSpan? timeout = null)
        {
            var request = new GetConfigChunkRequest {Version = version.Value, ChunkIndex = chunkIndex};
            // A null timeout is passed through unchanged, so the transport decides what no timeout
            // means.
            return Send<GetConfigChunkRequest, GetConfigChunkResponse>(request, timeout);
        }
    }
}
