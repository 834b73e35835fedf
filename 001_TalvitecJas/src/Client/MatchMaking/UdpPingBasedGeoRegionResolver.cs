/*
 * Measures UDP round-trip times to each region's ping endpoints and returns a map from region to
 * average milliseconds. ResolveRegionsPreferredOrder caches the first successful map and lets
 * concurrent callers share one in-flight resolve. ResolveInternal fetches the endpoints per
 * region, pings all regions in parallel and leaves out regions with no reachable endpoint.
 * PingRegion pings at most two endpoints, starting at a random index, and keeps the first
 * reachable result. Detailed per-endpoint and per-reply logs are written only when debug logging
 * is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Api.Ping.Client;

namespace Talvitec.Jas.Client.MatchMaking;

internal sealed class UdpPingBasedGeoRegionResolver : IGeoRegionResolver
{
    private readonly IPingEndpointsProvider _pingEndpointsProvider;
    private readonly ILog _log;
    /// <summary>
    /// Stays null until a resolve succeeds; after that, every call returns this map without pinging
    /// again.
    /// </summary>
    private IReadOnlyDictionary<string, int> _pings;
    private Task<IReadOnlyDictionary<string, int>> _resolveTask;

    public UdpPingBasedGeoRegionResolver(IPingEndpointsProvider pingEndpointsProvider)
    {
        _pingEndpointsProvider = pingEndpointsProvider;
        _log = LogManager.CreateLog<UdpPingBasedGeoRegionResolver>();
    }

    public async Task<IReadOnlyDictionary<string, int>> ResolveRegionsPreferredOrder()
    {
        Task<IReadOnlyDictionary<string, int>> task;
        bool needRun = false;
        // The provider object serves as the lock, so that checking the cache, checking the pending
        // task and creating a new task happen as one step, and only one caller starts a resolve.
        lock (_pingEndpointsProvider)
        {
            if (_pings != null)
            {
                return _pings;
            }

            if (_resolveTask != null)
            {
                task = _resolveTask;
            }
            else
            {
                task = ResolveInternal();
                needRun = true;
                _resolveTask = task;
            }
        }

        // Callers that joined an existing task just await it, and only the caller that started it
        // stores the result.
        if (!needRun)
        {
            return await task;
        }

        // The pending task is cleared whether the resolve succeeds or throws. After a failure, the
        // next call starts a fresh resolve; after success, _pings is already set, so later calls
        // hit the cache.
        try
        {
            IReadOnlyDictionary<string, int> pings = await task;
            _pings = pings;
            return pings;
        }
        finally
        {
            _resolveTask = null;
        }
    }

    private async Task<IReadOnlyDictionary<string, int>> ResolveInternal()
    {
        IReadOnlyDictionary<string, IReadOnlyList<DnsEndPoint>> rawEndpoints = await _pingEndpointsProvider.GetEndPoints();
        if (_log.IsDebugEnabled())
        {
            if (rawEndpoints.Count == 0)
            {
                _log.Debug("No ping endpoints provided");
            }
            else
            {
                foreach ((string region, IReadOnlyList<DnsEndPoint> endpoints) in rawEndpoints)
                {
                    // Each endpoint is printed as host:port through the static ToString overload
                    // below.
                    _log.Debug($"Provided ping endpoints: region={region}, endpoints=" + string.Join(", ", endpoints.Select(ToString)));
                }
            }
        }

        UdpPingClient pingClient = new UdpPingClient();
        UdpPingClientOptions pingOptions = new UdpPingClientOptions {CalculateMedian = false};
        (string region, Maybe<PingStatistics> ping)[] pings = await Task.WhenAll(
            rawEndpoints.Select(kv => PingRegion(pingClient, pingOptions, kv.Key, kv.Value))
        );

        // Sized for all regions, but regions without statistics are skipped, so the map may hold
        // fewer entries or none.
        Dictionary<string, int> result = new Dictionary<string, int>(pings.Length);
        foreach ((string region, Maybe<PingStatistics> ping) in pings)
        {
            if (!ping.TryGet(out PingStatistics pingStatistics))
            {
                _log.Info("Ping statistics not received: region=" + region);
                continue;
            }

            // Only the average round-trip time is kept as the region's value; an average of 48 ms
            // stores 48.
            result[region] = pingStatistics.AvgRoundTripTimeMs;
            _log.Info("Ping statistics: " +
                      $"region={region}, " +
                      $"sent={pingStatistics.SentPings}, " +
                      $"lost={pingStatistics.LostPings}, " +
                      $"min={pingStatistics.MinRoundTripTimeMs}ms, " +
                      $"max={pingStatistics.MaxRoundTripTimeMs}ms, " +
                      $"avg={pingStatistics.AvgRoundTripTimeMs}ms, ");
        }

        return result;
    }

    private async Task<(string region, Maybe<PingStatistics> ping)> PingRegion(
        UdpPingClient pingClient,
        UdpPingClientOptions options,
        string region,
        IReadOnlyList<DnsEndPoint> endPoints)
    {
        // At most two endpoints are pinged per region. With no endpoints, the count is 0, no ping
        // runs and the region comes back as None.
        int tasksCount = Math.Min(2, endPoints.Count);
        Task<PingStatistics>[] tasks = new Task<PingStatistics>[tasksCount];
        int startIndex = new Random().Next(endPoints.Count);
        for (int i = 0; i < tasks.Length; i++)
        {
            // Starting at a random index with wrap-around spreads load over the list; with 5
            // endpoints and a start of 4, endpoints 4 and 0 are pinged.
            int index = (startIndex + i) % endPoints.Count;
            DnsEndPoint endPoint = endPoints[index];
            // Each ping runs on the thread pool, so the two endpoints are measured at the same
            // time. The per-iteration local endPoint keeps each lambda bound to its own endpoint.
            tasks[i] = Task.Run(() =>
                pingClient.Ping(endPoint.Host, endPoint.Port,
                    options, CancellationToken.None, PingReplyLog(region, endPoint)));
        }

        // Exceptions from any ping are swallowed here; each task is inspected on its own
        // afterwards, so one failing endpoint does not discard the other's result.
        try
        {
            await Task.WhenAll(tasks);
        }
        catch (Exception)
        {
            // ignore
        }

        // The first task in array order that finished and reached its endpoint wins; this is not
        // necessarily the faster one.
        foreach (Task<PingStatistics> pingTask in tasks)
        {
            if (pingTask.IsCompletedSuccessfully)
            {
                PingStatistics pingStatistics = pingTask.Result;
                if (pingStatistics.IsEndpointReachable)
                {
                    return (region, Maybe<PingStatistics>.Some(pingStatistics));
                }
            }
        }

        return (region, Maybe<PingStatistics>.None);
    }

    /// <summary>
    /// When debug logging is off, it returns null, so the ping client gets no per-reply callback.
    /// </summary>
    private Action<PingReply> PingReplyLog(string region, DnsEndPoint endPoint)
    {
        if (!_log.IsDebugEnabled())
        {
            return null;
        }

        return (pingReply) =>
        {
            string result;
            switch (pingReply.Status)
            {
                case PingStatus.Ok:
                    result = pingReply.RoundTripTime.TotalMilliseconds + "ms";
                    break;
                    
                case PingStatus.Timeout:
                    result = "timeout";
                    break;
                    
                case PingStatus.SocketError:
                    result = $"SocketError.{pingReply.Error}";
                    break;
                    
                default:
                    result = pingReply.Status.ToString();
                    break;
            }

            _log.Debug($"Ping: region={region}, endpoint={ToString(endPoint)}, result={result}");
        };
    }

    private static string ToString(DnsEndPoint endPoint) => $"{endPoint.Host}:{endPoint.Port}";
}
