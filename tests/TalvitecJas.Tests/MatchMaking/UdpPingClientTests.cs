/*
 * Runs the UDP ping client against two local sockets, one that echoes every datagram back and one
 * that never answers, then checks the statistics and the callbacks for each reply. Each call is
 * bounded by WaitAsync, so a client that never returns fails the test after 10 seconds instead of
 * hanging.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Ping.Client;
using Xunit;

namespace TalvitecJas.Tests.MatchMaking
{
    public class UdpPingClientTests
    {
        [Fact]
        public async Task EchoingEndpointIsReachableWithEveryPingAnswered()
        {
            // Port 0 lets the operating system pick a free loopback port, which is read back on
            // the next line.
            using var echo = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var port = ((IPEndPoint) echo.Client.LocalEndPoint).Port;
            using var stop = new CancellationTokenSource();
            var echoLoop = Task.Run(async () =>
            {
                while (!stop.IsCancellationRequested)
                {
                    var received = await echo.ReceiveAsync(stop.Token);
                    // Sends each datagram straight back to its sender, which the client sees as an
                    // answered ping.
                    await echo.SendAsync(received.Buffer, received.Buffer.Length, received.RemoteEndPoint);
                }
            });

            var statistics = await new UdpPingClient().Ping("127.0.0.1", port,
                new UdpPingClientOptions { PingsCount = 3 }, CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(10));
            // Ends the echo loop once the pings are done.
            stop.Cancel();

            Assert.True(statistics.IsEndpointReachable);
            Assert.Equal(3, statistics.SentPings);
            Assert.Equal(0, statistics.LostPings);
        }

        [Fact]
        public async Task SilentEndpointLosesEveryPing()
        {
            // The socket is bound but never read, so the port stays held and nothing replies.
            using var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var port = ((IPEndPoint) silent.Client.LocalEndPoint).Port;
            var replies = 0;

            var statistics = await new UdpPingClient().Ping("127.0.0.1", port,
                new UdpPingClientOptions { PingsCount = 2, Timeout = TimeSpan.FromMilliseconds(100) },
                CancellationToken.None, reply => { if (reply.Status == PingStatus.Timeout) replies++; }).WaitAsync(TimeSpan.FromSeconds(10));

            Assert.False(statistics.IsEndpointReachable);
            Assert.Equal(2, statistics.LostPings);
            Assert.Equal(2, replies);
        }
    }
}
