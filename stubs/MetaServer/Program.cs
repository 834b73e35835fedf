// Stands in for the game's meta server process: `dotnet run --project stubs/MetaServer -- --port 10111`
// (10111 is the port of the client's Local environment; --config names another config data file).
using System;
using System.IO;
using System.Threading;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;

namespace MetaServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = 10111;
            var configPath = Path.Combine(AppContext.BaseDirectory, GameConfigFile.DefaultPath);
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--config") configPath = args[i + 1];
            }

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
            Console.WriteLine($"Meta server on 127.0.0.1:{server.Port}, game config {configPath}");
            using var analytics = new AnalyticsServer(AnalyticsServer.DefaultPort);
            analytics.Start();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
