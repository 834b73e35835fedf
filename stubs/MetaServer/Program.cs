// Stands in for the game's meta server process: `dotnet run --project stubs/MetaServer -- --port 10111`
// (10111 is the port of the client's Local environment; --config names another config data file). The
// battle server stand-in runs beside it on UDP port 9050, the direct start's default port, and the config host
// stand-in on 127.0.0.1:10113 (--client-version-regex REGEX serves REGEX as each platform's client version rule).
using System;
using System.IO;
using System.Threading;
using Talvitec.Jas.Client.Logging;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;

namespace MetaServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = 10111;
            var configPath = Path.Combine(AppContext.BaseDirectory, GameConfigFile.DefaultPath);
            string clientVersionRegex = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--config") configPath = args[i + 1];
                else if (args[i] == "--client-version-regex") clientVersionRegex = args[i + 1];
            }

            // The battle server's rooms log as the client does, through Unity's console.
            LogSetup.Factory = new UnityDebugLogFactory(LogLevel.Info);
            var scriptEngineFactory = new NeoLuaScriptEngineFactory();
            var config = GameConfigFile.Load(configPath, scriptEngineFactory);
            if (config.IsFail)
            {
                Console.Error.WriteLine($"Invalid game config {configPath}:");
                foreach (var error in config.Errors)
                    Console.Error.WriteLine($"{error.Source} {error.Location}: {error.Message}");
                return 1;
            }

            using var server = new GatewayServer(port, config.Model, scriptEngineFactory);
            server.Start();
            server.Matchmaking.Rooms.Start(9050);
            Console.WriteLine($"Meta server on 127.0.0.1:{server.Port}, game config {configPath}");
            Console.WriteLine($"Battle server on 127.0.0.1:{server.Matchmaking.Rooms.Port} (UDP), region pings on {server.Matchmaking.Rooms.PingPort}");
            using var analytics = new AnalyticsServer(AnalyticsServer.DefaultPort);
            analytics.Start();
            using var configHost = new ConfigHostServer(ConfigHostServer.DefaultPort, Path.Combine(AppContext.BaseDirectory, ConfigHostServer.DefaultFolder), clientVersionRegex);
            configHost.Start();
            Console.WriteLine($"Config host on 127.0.0.1:{ConfigHostServer.DefaultPort} (the player's HTTP proxy)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
