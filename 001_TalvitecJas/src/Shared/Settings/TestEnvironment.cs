/*
 * Static catalogue of named test server environments, looked up by name without regard to case.
 * Each entry is an Item built from a user, a dotnet path, a host and a base port. The Item derives
 * the metrics and ping ports from that base and calls a factory delegate to build the matching
 * MetaEnvironment. Every listed entry uses LocalMeta, which places the meta services next to the
 * game server and derives all of their ports from the same base, so one base port claims a block
 * of eleven ports, from base to base + 10.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.Settings
{
    public static class TestEnvironment
    {
        /// <summary>
        /// Given to the Orleans node as its advertising address and to all three databases by both
        /// meta factories, so those are reached on the local machine.
        /// </summary>
        private const string Localhost = "127.0.0.1";
        private const string Dotnet7 = "/root/.dotnet/dotnet";
        private const string Dotnet = "/usr/share/dotnet/dotnet";
        private const string HetznerUser = "root";
        private const string AwsUser = "ubuntu";

        /// <summary>
        /// Offsets added to an entry's base port. For jas-stage-01 with base 9000 they give metrics
        /// 9001, ping 9002, settings database 9003, meta API 9004, Orleans silo 9005, Orleans
        /// gateway 9006, auth database 9007, players database 9008, meta gateway 9009 and admin
        /// panel 9010. They must stay distinct and below the 100-port spacing between entries on
        /// one host.
        /// </summary>
        private const int MetricsPortOffset = 1;
        private const int GamePingPortOffset = 2;
        private const int SettingsDbPortOffset = 3;
        private const int MetaApiOffset = 4;
        private const int OrleansSiloOffset = 5;
        private const int OrleansGatewayOffset = 6;
        private const int AuthDbPortOffset = 7;
        private const int PlayersDbPortOffset = 8;
        private const int MetaGatewayOffset = 9;
        private const int MetaAdminPanelOffset = 10;

        /// <summary>
        /// Host addresses shared by several entries; entries on the same host differ only in their
        /// base port.
        /// </summary>
        private const string StagesServerStands = "203.0.113.1";
        private const string StagesServerAmd64N1 = "203.0.113.2";
        private const string StagesServerAmd64N2 = "203.0.113.3";

        /// <summary>
        /// Built once during type initialization. A duplicate key, including one that differs only
        /// in letter case, makes Add throw and the type fail to initialize. On each host the base
        /// ports differ by at least 100: on the stands host they are 9000 to 9300, 9500 to 9900,
        /// 10000 for jas-stable and 10100 to 10900. This keeps the eleven-port blocks from
        /// overlapping. Every entry passes "+" as the metrics address instead of its host.
        /// </summary>
        public static readonly Dictionary<string, Item> Services = new Dictionary<string, Item>(StringComparer.OrdinalIgnoreCase)
        {
            { "jas-stage-01", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N1, port: 9000, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-02", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N1, port: 9100, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-03", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N1, port: 9200, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-04", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N1, port: 9300, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-05", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N1, port: 9500, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-06", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N1, port: 9600, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-07", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N1, port: 9700, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-08", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N1, port: 9800, metricsHost: "+", meta: LocalMeta) },

            { "jas-stage-21", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 9000, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-22", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 9100, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-23", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 9200, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-24", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 9300, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-25", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 9500, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-26", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 9600, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-27", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 9700, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-28", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 9800, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-29", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 9900, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-31", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10100, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-32", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10200, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-33", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10300, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-34", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10400, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-35", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10500, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-36", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10600, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-37", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10700, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-38", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10800, metricsHost: "+", meta: LocalMeta) },
            { "jas-stage-39", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10900, metricsHost: "+", meta: LocalMeta) },
            { "jas-stable", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerStands, port: 10000, metricsHost: "+", meta: LocalMeta) },

            { "jas-stage-sound", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N1, port: 9400, metricsHost: "+", meta: LocalMeta) },

            { "influencers", new Item(user: HetznerUser, dotnet: Dotnet, host: "203.0.113.4", port: 9000, metricsHost: "+", meta: LocalMeta) },
            { "investors", new Item(user: HetznerUser, dotnet: Dotnet7, host: StagesServerAmd64N2, port: 9000, metricsHost: "+", meta: LocalMeta) },
        };

        /// <summary>
        /// Meta factory for a game server that also hosts its meta services. The API, gateway and
        /// admin panel take the game server's address and user. The Orleans node and the databases
        /// use Localhost. Every port is the game server's port plus its offset, and the environment
        /// name is empty.
        /// </summary>
        private static MetaEnvironment LocalMeta(string dotnet, Host gameServer)
        {
            return new MetaEnvironment(
                dotnet: dotnet,
                name: string.Empty,
                metaApi: new Host(user: gameServer.User, address: gameServer.Address, port: gameServer.Port + MetaApiOffset),
                orleansNode: new OrleansNode(
                    advertisingAddress: Localhost,
                    siloPort: gameServer.Port + OrleansSiloOffset,
                    gatewayPort: gameServer.Port + OrleansGatewayOffset),
                settingsDb: new Host(user: gameServer.User, address: Localhost, port: gameServer.Port + SettingsDbPortOffset),
                authDb: new Host(user: gameServer.User, address: Localhost, port: gameServer.Port + AuthDbPortOffset),
                playerDb: new Host(user: gameServer.User, address: Localhost, port: gameServer.Port + PlayersDbPortOffset),
                metaGateway: new Host(user: gameServer.User, address: gameServer.Address, port: gameServer.Port + MetaGatewayOffset),
                metaAdminPanel: new Host(user: gameServer.User, address: gameServer.Address, port: gameServer.Port + MetaAdminPanelOffset)
            );
        }

        /// <summary>
        /// Builds a factory for meta services on a fixed host and base port. The returned delegate
        /// ignores both the dotnet path and the game server it receives, so every Item built with
        /// the same arguments gets equal settings. The dotnet given here replaces the Item's own in
        /// the MetaEnvironment.
        /// </summary>
        private static Func<string, Host, MetaEnvironment> SharedMeta(string user, string dotnet, string name, string metaHost, int basePort)
        {
            return (_, _) =>
                new MetaEnvironment(
                    dotnet: dotnet,
                    name: name,
                    metaApi: new Host(user: user, address: metaHost, port: basePort + MetaApiOffset),
                    orleansNode: new OrleansNode(
                        advertisingAddress: Localhost,
                        siloPort: basePort + OrleansSiloOffset,
                        gatewayPort: basePort + OrleansGatewayOffset),
                    settingsDb: new Host(user: user, address: Localhost, port: basePort + SettingsDbPortOffset),
                    authDb: new Host(user: user, address: Localhost, port: basePort + AuthDbPortOffset),
                    playerDb: new Host(user: user, address: Localhost, port: basePort + PlayersDbPortOffset),
                    metaGateway: new Host(user: user, address: metaHost, port: basePort + MetaGatewayOffset),
                    metaAdminPanel: new Host(user: user, address: metaHost, port: basePort + MetaAdminPanelOffset)
                );
        }

        /// <summary>
        /// One environment entry; every value is fixed in the constructor and exposed as a
        /// read-only field.
        /// </summary>
        public sealed class Item
        {
            public readonly string Dotnet;
            public readonly Host GameServer;
            public readonly Host GameServerMetrics;
            public readonly int GamePingPort;
            public readonly MetaEnvironment Meta;

            public Item(string user, string dotnet, string host, int port, string metricsHost, Func<string, Host, MetaEnvironment> meta)
            {
                Dotnet = dotnet;
                GameServer = new Host(user: user, address: host, port: port);
                // The metrics endpoint keeps the user but takes its address from metricsHost, not
                // from the game server host.
                GameServerMetrics = new Host(user: user, address: metricsHost, port: port + MetricsPortOffset);
                GamePingPort = port + GamePingPortOffset;
                // Runs last because the factory receives GameServer; called earlier, LocalMeta
                // would get null and fail when reading its user and address. The factory runs once
                // per Item, so each entry holds its own MetaEnvironment.
                Meta = meta(dotnet, GameServer);
            }
        }

        /// <summary>
        /// User, address and port of one endpoint.
        /// </summary>
        public class Host
        {
            public readonly string User;
            public readonly string Address;
            public readonly int Port;

            public Host(string user, string address, int port)
            {
                User = user;
                Address = address;
                Port = port;
            }
        }

        /// <summary>
        /// Settings for one environment's meta services; Dotnet can differ from the Item's when the
        /// entry is built by SharedMeta.
        /// </summary>
        public sealed class MetaEnvironment
        {
            public readonly string Dotnet;
            public readonly string Name;
            public readonly Host MetaApi;
            public readonly Host MetaGateway;
            public readonly Host MetaAdminPanel;
            public readonly OrleansNode OrleansNode;
            public readonly Host SettingsDb;
            public readonly Host AuthDb;
            public readonly Host PlayerDb;

            public MetaEnvironment(
                string dotnet,
                string name,
                Host metaApi,
                OrleansNode orleansNode,
                Host settingsDb,
                Host authDb,
                Host playerDb,
                Host metaGateway,
                Host metaAdminPanel)
            {
                Dotnet = dotnet;
                Name = name;
                MetaApi = metaApi;
                OrleansNode = orleansNode;
                SettingsDb = settingsDb;
                AuthDb = authDb;
                PlayerDb = playerDb;
                MetaGateway = metaGateway;
                MetaAdminPanel = metaAdminPanel;
            }
        }

        /// <summary>
        /// Address the Orleans node advertises, plus its silo and gateway ports.
        /// </summary>
        public class OrleansNode
        {
            public readonly string AdvertisingAddress;
            public readonly int SiloPort;
            public readonly int GatewayPort;

            public OrleansNode(string advertisingAddress, int siloPort, int gatewayPort)
            {
                AdvertisingAddress = advertisingAddress;
                SiloPort = siloPort;
                GatewayPort = gatewayPort;
            }
        }
    }
}
