/*
 * Starts a local analytics service on a free loopback port and points the current environment's
 * analytics address at it. It then checks that the flushed app start event reaches the service and
 * that its batch file leaves the events folder. Console output is captured so the service's log
 * line can be checked.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MetaServer;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.Settings;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.App
{
    public class AnalyticsClientModuleTests
    {
        /// <summary>
        /// On Flush the app start event is written to the events folder as a batch, which the
        /// sender posts to the environment's analytics service and removes once it is taken.
        /// </summary>
        [Fact]
        public void AppStartEventReachesTheAnalyticsServiceAndLeavesTheEventsFolder()
        {
            Resources.RootFolder = GameResources.Folder;
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            var folder = Path.Combine(Application.persistentDataPath, "analytics_events");
            var port = FreePort();
            using var service = new AnalyticsServer(port);
            service.Start();
            GameSettings.Instance.GetCurrentEnvironment().analyticsServiceAddress = $"http://127.0.0.1:{port}/events";
            var client = AnalyticsClientModule.CreateClient(false);
            // The service logs each batch it takes.
            var output = Console.Out;
            var log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                AnalyticsAppEventsTracker.Init(client);
                client.Flush();

                // Polls up to 100 times at 100 ms each, about 10 seconds in all, and stops early
                // once the log line is seen and the folder is empty.
                for (var i = 0; i < 100 && !(log.ToString().Contains("Analytics batch") && Directory.GetFiles(folder).Length == 0); i++)
                    Thread.Sleep(100);
            }
            finally
            {
                // Restored in finally so that a throwing Init or Flush does not leave later output
                // going into the captured log.
                Console.SetOut(output);
            }
            Assert.Contains("Analytics batch", log.ToString());
            Assert.Empty(Directory.GetFiles(folder));
        }

        /// <summary>
        /// Port 0 makes the OS choose an unused loopback port, which is read and then released for
        /// the service.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
