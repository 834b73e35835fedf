/*
 * Builds, for each region, the list of game server endpoints the client can ping. GetEndPoints
 * asks the meta API for the game server list twice, two seconds apart. AddEndPoints merges both
 * answers into per-region sets, so a server that appears in either answer is included once. It
 * throws when both answers are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Meta.Engine.Api.Protocol.MatchMaking;
using Talvitec.Meta.Engine.Core.Engine.Serialization;

namespace Talvitec.Jas.Client.MatchMaking
{
    public class MetaApiPingEndpointsProvider : IPingEndpointsProvider
    {
        private readonly IMetaApi _metaApi;
        private readonly ILog _log;

        public MetaApiPingEndpointsProvider(IMetaApi metaApi)
        {
            _metaApi = metaApi;
            _log = LogManager.CreateLog<MetaApiPingEndpointsProvider>();
        }

        public async Task<IReadOnlyDictionary<string, IReadOnlyList<DnsEndPoint>>> GetEndPoints()
        {
            var response1 = await _metaApi.GetGameServers();

            await Task.Delay(2000);

            var response2 = await _metaApi.GetGameServers();
            
            // Fails only if both responses are null or empty; one usable response is enough to
            // continue.
            if ((response1 == null || response1.GameServers.Count == 0) && 
                (response2 == null || response2.GameServers.Count == 0))
            {
                throw new InvalidOperationException("No game servers");
            }
            
            // The HashSet drops servers listed in both responses, since DnsEndPoint equality
            // compares host, port and address family.
            var pingEndpointsByRegion = new Dictionary<string, HashSet<DnsEndPoint>>();
            
            AddEndPoints(response1, pingEndpointsByRegion);
            AddEndPoints(response2, pingEndpointsByRegion);

            return pingEndpointsByRegion
                .ToDictionary(
                    kv => kv.Key, 
                    kv => (IReadOnlyList<DnsEndPoint>) kv.Value.ToList()
                );
        }

        private static void AddEndPoints(
            GetGameServersRpc.Response response, 
            Dictionary<string, HashSet<DnsEndPoint>> pingEndpointsByRegion)
        {
            if (response == null || response.GameServers == null || response.GameServers.Count == 0)
            {
                return;
            }

            foreach (var gameServerDto in response.GameServers)
            {
                var bundleSnapshot = DtoToModelConverter.CreateBundleSnapshot(gameServerDto.Data);

                // A server is used only if its data has a non-empty region and an integer ping
                // port. Other servers are skipped, so the result can be empty even when servers
                // were returned.
                if (
                    bundleSnapshot.TryGetAsString(Constants.GameServerRegion, out var region) &&
                    !string.IsNullOrEmpty(region) &&
                    bundleSnapshot.TryGetAsInt(Constants.GameServerPingPort, out var pingPort)
                    )
                {
                    // The endpoint pairs the server's host with the ping port read from its data.
                    var endpoint = new DnsEndPoint(gameServerDto.Host, pingPort);
                    if (!pingEndpointsByRegion.TryGetValue(region, out var endpoints))
                    {
                        endpoints = new HashSet<DnsEndPoint>();
                        pingEndpointsByRegion.Add(region, endpoints);
                    }

                    endpoints.Add(endpoint);
                }
            }
        }
    }
}
