/*
 * Sends a fixed number of pings over one connected UDP socket, strictly one at a time, and folds
 * the replies into PingStatistics. Each ping waits for a matching echo until its own timeout. The
 * optional callback sees every reply, lost ones included, before it is counted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Talvitec.Meta.Engine.Api.Ping.Client
{
    /// <summary>
    /// Measures round trips to a UDP echo endpoint: each ping is an 8-byte datagram (a series token
    /// and a sequence number) that the endpoint sends back unchanged. Pings are sent one after
    /// another; a reply that does not carry the current token and sequence is ignored.
    /// </summary>
    public sealed class UdpPingClient
    {
        public async Task<PingStatistics> Ping(
            string host,
            int port,
            UdpPingClientOptions options,
            CancellationToken cancellationToken,
            Action<PingReply> onReply = null)
        {
            // A fresh random value on every call, so echoes that belong to another series fail the
            // token check.
            var token = Guid.NewGuid().GetHashCode();
            var roundTrips = new List<int>();
            var statistics = new PingStatistics();

            using var udp = new UdpClient();
            udp.Connect(host, port);
            for (var sequence = 0; sequence < options.PingsCount; sequence++)
            {
                // Cancellation between pings throws out of Ping, and the partly filled statistics
                // are dropped.
                cancellationToken.ThrowIfCancellationRequested();
                statistics.SentPings++;
                var reply = await PingOnce(udp, token, sequence, options.Timeout, cancellationToken);
                onReply?.Invoke(reply);
                // A successful round trip is truncated to whole milliseconds, so 12.9 ms counts as
                // 12. Any other status counts as lost.
                if (reply.Status == PingStatus.Ok)
                    roundTrips.Add((int) reply.RoundTripTime.TotalMilliseconds);
                else
                    statistics.LostPings++;
            }

            // When every ping is lost, the round-trip fields keep their initial values.
            if (roundTrips.Count > 0)
            {
                statistics.MinRoundTripTimeMs = roundTrips.Min();
                statistics.MaxRoundTripTimeMs = roundTrips.Max();
                // The average is truncated the same way: round trips of 10 and 11 average 10.5,
                // stored as 10.
                statistics.AvgRoundTripTimeMs = (int) roundTrips.Average();
                if (options.CalculateMedian)
                {
                    roundTrips.Sort();
                    // For an even count the upper middle wins: 10, 20, 30, 40 gives index 2, so
                    // the median is 30.
                    statistics.MedianRoundTripTimeMs = roundTrips[roundTrips.Count / 2];
                }
            }

            return statistics;
        }

        private static async Task<PingReply> PingOnce(UdpClient udp, int token, int sequence, TimeSpan timeout,
            CancellationToken cancellationToken)
        {
            var datagram = new byte[8];
            BitConverter.TryWriteBytes(datagram.AsSpan(0, 4), token);
            BitConverter.TryWriteBytes(datagram.AsSpan(4, 4), sequence);
            var timer = Stopwatch.StartNew();
            // The source is linked, so either the caller's token or the timeout ends the receive.
            using var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            timeoutSource.CancelAfter(timeout);
            try
            {
                await udp.SendAsync(datagram, datagram.Length);
                while (true)
                {
                    // A datagram with another size, token or sequence, such as a late echo of an
                    // earlier ping, is dropped, and the wait goes on under the same deadline.
                    var received = await udp.ReceiveAsync(timeoutSource.Token);
                    var buffer = received.Buffer;
                    if (buffer.Length == 8
                        && BitConverter.ToInt32(buffer, 0) == token
                        && BitConverter.ToInt32(buffer, 4) == sequence)
                    {
                        return new PingReply(PingStatus.Ok, timer.Elapsed, SocketError.Success);
                    }
                }
            }
            catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                return new PingReply(PingStatus.Timeout, timer.Elapsed, SocketError.TimedOut);
            }
            catch (SocketException e)
            {
                return new PingReply(PingStatus.SocketError, timer.Elapsed, e.SocketErrorCode);
            }
        }
    }
}
