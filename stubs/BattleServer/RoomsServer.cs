// Stands in for the game server, which is not in the repo; its rooms are (001's Shared Room). A
// LiteNetLib listener on loopback hands each peer's messages to a Room per game id and services the
// rooms on its own thread; a UDP echo beside it answers the client's region pings (UdpPingClient).
// The meta server opens a room for each match it makes; a join for a game id it did not open (the
// direct start from the command line) opens one with the settings the join request carries and its
// player as the meta server knows it, if it has a drop team. A room's result goes to the meta server through the
// IGameServerClient it is given.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LiteNetLib;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.GameModes;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Network;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;
using GameId = Talvitec.Jas.Shared.Model.GameId;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace BattleServer
{
    public sealed class RoomsServer : INetEventListener, IDisposable
    {
        private static readonly ILog Log = LogManager.CreateLog<RoomsServer>();

        /// <summary>
        /// The client's connection loop runs at this period too.
        /// </summary>
        private static readonly TimeSpan ServicePeriod = TimeSpan.FromMilliseconds(10);

        private readonly Versioned<JasGameConfig> _gameConfig;
        private readonly IGameServerClient _gameServerClient;
        private readonly Func<PlayerId, string, MatchedPlayer[]> _unmatchedPlayer;
        private readonly NetManager _netManager;
        private readonly UdpClient _pingEcho = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private readonly NetworkMessageMap _messageMap = CcgMessageMapResolver.CollectFrom(AssemblyLocator.GetAssembly(), _ => false);
        private readonly NetworkMessageFactory _messageFactory;

        /// <summary>
        /// The games the meta server opened, taken by the service thread when their first player joins.
        /// </summary>
        private readonly ConcurrentDictionary<GameId, (GameMode Mode, string Map, GameServerSettings Settings, MatchedPlayer[] Players)> _opened = new();

        private readonly Dictionary<GameId, Room> _rooms = new();
        private readonly Dictionary<NetPeer, PlayerPeer> _peers = new();
        private volatile bool _stopped;

        public RoomsServer(Versioned<JasGameConfig> gameConfig, IGameServerClient gameServerClient,
            Func<PlayerId, string, MatchedPlayer[]> unmatchedPlayer)
        {
            _unmatchedPlayer = unmatchedPlayer;
            _gameConfig = gameConfig;
            _gameServerClient = gameServerClient;
            _messageFactory = NetworkMessageFactory.Create(_messageMap);
            _netManager = new NetManager(this);
        }

        public int Port => _netManager.LocalPort;

        public int PingPort => ((IPEndPoint)_pingEcho.Client.LocalEndPoint).Port;

        public void Start(int port)
        {
            if (!_netManager.Start(IPAddress.Loopback, IPAddress.IPv6Loopback, port))
                throw new InvalidOperationException($"Can't listen on port {port}.");
            new Thread(ServiceLoop) { Name = "battle-server", IsBackground = true }.Start();
            new Thread(PingEchoLoop) { Name = "battle-server-ping", IsBackground = true }.Start();
            Log.Info($"Battle server listening (port={Port},ping_port={PingPort})");
        }

        /// <summary>
        /// Opens a matched game: its room starts when the first of its players joins.
        /// </summary>
        public void Open(GameId gameId, GameMode mode, string map, GameServerSettings settings, MatchedPlayer[] players)
        {
            _opened[gameId] = (mode, map, settings, players);
        }

        public void Dispose()
        {
            _stopped = true;
            _pingEcho.Dispose();
        }

        private void ServiceLoop()
        {
            while (!_stopped)
            {
                _netManager.PollEvents();
                foreach (var (gameId, room) in _rooms.ToList())
                {
                    try
                    {
                        room.Service();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, $"Unexpected error in a room (game_id={gameId})");
                    }

                    if (room.IsAlive)
                        continue;
                    room.Stop();
                    _rooms.Remove(gameId);
                    Log.Info($"Room closed (game_id={gameId})");
                }

                Thread.Sleep(ServicePeriod);
            }

            _netManager.Stop();
        }

        private void PingEchoLoop()
        {
            while (!_stopped)
            {
                try
                {
                    var remote = new IPEndPoint(IPAddress.Any, 0);
                    var datagram = _pingEcho.Receive(ref remote);
                    _pingEcho.Send(datagram, datagram.Length, remote);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// The first join binds its peer to the game and player it names (later joins on the peer are
        /// the client's bots); every message then goes to that game's room.
        /// </summary>
        private void Handle(PlayerPeer peer, INetworkMessage message)
        {
            if (message is JoinRequest join && !peer.Binding.HasValue)
                peer.TryBind(new GameId(join.GameId), new PlayerId(join.PlayerId));

            if (!peer.Binding.TryGet(out var binding))
            {
                Log.Error($"Unexpected message from unauthorized peer (peer_address={peer.Address})");
                return;
            }

            if (!_rooms.TryGetValue(binding.GameId, out var room))
            {
                if (!(message is JoinRequest request))
                    return;
                room = CreateRoom(binding.GameId, request);
                _rooms.Add(binding.GameId, room);
            }

            room.Handle(peer, message);
        }

        private Room CreateRoom(GameId gameId, JoinRequest join)
        {
            if (!_opened.TryRemove(gameId, out var game))
            {
                var mode = GameMode.Parse(join.GameMode);
                game = (mode, join.GameMap, new GameServerSettings(
                    allowCheats: true,
                    minPlayersInRoom: join.MinPlayersInRoom,
                    maxPlayersInRoom: join.MaxPlayersInRoom,
                    waitPlayersTime: TimeSpan.FromSeconds(join.WaitPlayersTime),
                    gameDuration: GameDuration(mode),
                    startGameAutomatically: true), _unmatchedPlayer(new PlayerId(join.PlayerId), "a"));
            }

            var timeService = new TimeService();
            var networkService = new SrvNetworkService(_messageMap);
            var room = new Room(
                gameId: gameId,
                gameMode: game.Mode,
                gameMap: game.Map,
                timeService: timeService,
                ttl: TimeSpan.FromHours(1),
                systems: (aRoom, contexts) => new GameModesFactory().CreateGameMode(
                    room: aRoom,
                    gameConfig: _gameConfig.Value,
                    matchedPlayers: game.Players,
                    gameMode: game.Mode,
                    contexts: contexts,
                    timeService: timeService,
                    networkService: networkService,
                    gameServerClient: _gameServerClient,
                    settings: game.Settings),
                prolongOnClientActivity: true,
                maxPlayersInRoom: game.Settings.MaxPlayersInRoom,
                openToJoinTimeSeconds: Math.Max(join.OpenToJoinTime, 0));
            room.StartRoomTimer();
            Log.Info($"Room opened (game_id={gameId},mode={game.Mode.Code},map={game.Map},players={game.Players.Length})");
            return room;
        }

        /// <summary>
        /// As SimulationConnection has it: TeamDeathMatch takes the config's duration, every other
        /// mode lasts 10 minutes.
        /// </summary>
        public TimeSpan GameDuration(GameMode mode)
        {
            var defaultTime = TimeSpan.FromMinutes(10);
            return mode == GameMode.TeamDeathMatch ? _gameConfig.Value.TdmDuration().GetOrElse(defaultTime) : defaultTime;
        }

        void INetEventListener.OnConnectionRequest(ConnectionRequest request)
        {
            request.AcceptIfKey(ClientConnectionKey.Value);
        }

        /// <summary>
        /// The first packet a client reads is the message map, written without a code.
        /// </summary>
        void INetEventListener.OnPeerConnected(NetPeer peer)
        {
            _peers[peer] = new PlayerPeer(peer, _messageMap);
            var response = ClientConnectedResponse.Get();
            response.MessageMap = _messageMap.Select(kv =>
            {
                var entry = MessageMapEntry.Get();
                entry.Name = kv.Key;
                entry.Code = kv.Value;
                return entry;
            }).ToList();
            var serializer = MemStreamSerializer.GetMemStreamSerializer();
            response.WriteTo(serializer);
            serializer.Writer.Flush();
            peer.Send(serializer.ByteBuffer, 0, (int)serializer.Stream.Length, DeliveryMethod.ReliableOrdered);
            response.Recycle();
        }

        void INetEventListener.OnPeerDisconnected(NetPeer peer, DisconnectInfo disconnectInfo)
        {
            _peers.Remove(peer);
            Log.Info($"Peer disconnected (peer_address={peer},reason={disconnectInfo.Reason})");
        }

        void INetEventListener.OnNetworkError(IPEndPoint endPoint, SocketError socketError)
        {
            Log.Error($"Network error (end_point={endPoint},error={socketError})");
        }

        void INetEventListener.OnNetworkReceive(NetPeer peer, NetPacketReader reader, byte channelNumber, DeliveryMethod deliveryMethod)
        {
            if (!_peers.TryGetValue(peer, out var playerPeer))
                return;
            try
            {
                var serializer = MemStreamSerializer.GetMemStreamSerializer();
                serializer.Stream.Write(reader.RawData, reader.UserDataOffset, reader.UserDataSize);
                serializer.Stream.Position = 0;
                var message = _messageFactory.CreateMessage(serializer);
                Handle(playerPeer, message);
                message.Recycle();
            }
            catch (Exception e)
            {
                Log.Error(e, $"Unexpected error on a peer's message (peer_address={peer})");
            }
            finally
            {
                reader.Recycle();
            }
        }

        void INetEventListener.OnNetworkReceiveUnconnected(IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType)
        {
        }

        void INetEventListener.OnNetworkLatencyUpdate(NetPeer peer, int latency)
        {
        }
    }
}
