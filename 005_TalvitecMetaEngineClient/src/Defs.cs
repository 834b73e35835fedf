/*
 * Keeps a client-side copy of one player's state and returns immutable snapshots of it. SetPlayer
 * builds a Player from a versioned snapshot and game config. ApplyCommandResult then either
 * replays the command's events onto that Player, or, when the versions do not line up, fetches the
 * remote state and rebuilds from it. Every write to the shared fields happens under one lock. The
 * interfaces below cover reconnecting, exposing the player id, caching game configs and their
 * chunks, and HTTP serialization.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Core.Lobby;
using Newtonsoft.Json;
using Player = Talvitec.Meta.Engine.Core.Engine.Model.Player;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Client
{
  public class PlayerOnClient
  {
    /// <summary>
    /// Called only when a command result's version does not directly follow the local one, to get a
    /// full snapshot to rebuild from.
    /// </summary>
    private readonly Func<Task<GetPlayerResult>> _getRemotePlayer;
    /// <summary>
    /// Every write to the fields below happens while holding this lock.
    /// </summary>
    private readonly object _syncRoot = new object();
    private Player _player;
    private PlayerSnapshot _playerSnapshot;
    private EventsRegistry _playerEventsRegistry;
    private Version _playerVersion;

    private static readonly ILog Log = LogManager.Create<PlayerOnClient>();

    public PlayerOnClient(Func<Task<GetPlayerResult>> getRemotePlayer)
    {
      _getRemotePlayer = getRemotePlayer;
    }

    /// <summary>
    /// Throws until SetPlayer or a resync in ApplyCommandResult has stored a snapshot.
    /// </summary>
    public PlayerSnapshot GetPlayer()
    {
      lock (_syncRoot)
      {
        if (_playerSnapshot == null)
        {
          throw new MetaEngineException("Player not set.");
        }

        return _playerSnapshot;
      }
    }

    public PlayerSnapshot SetPlayer(Versioned<PlayerSnapshot> playerSnapshot, Versioned<GameConfig> gameConfig)
    {
      lock (_syncRoot)
      {
        return SetPlayerStateInternal(playerSnapshot, gameConfig);
      }
    }

    /// <summary>
    /// SetPlayer must have run first, because both paths read state it stores. For example, with
    /// local version 5, a result at version 6 is replayed locally, while a result at version 8
    /// triggers a remote fetch.
    /// </summary>
    public async Task<PlayerSnapshot> ApplyCommandResult(CommandResult commandResult)
    {
      if (Log.IsDebugEnabled())
      {
        Log.D("Apply command result (" +
          $"player_client_version={_playerVersion.Value}," +
          $"player_remote_version={commandResult.PlayerVersion})");
      }

      lock (_syncRoot)
      {
        if (_playerVersion.Next() == commandResult.PlayerVersion)
        {
          return ApplyCommandEvents(commandResult);
        }
      }

      if (Log.IsDebugEnabled())
      {
        Log.D("Actualize player with remote state");
      }

      // The fetch is awaited outside the lock because C# does not allow await inside a lock
      // statement.
      var remotePlayer = await _getRemotePlayer();

      if (Log.IsDebugEnabled())
      {
        Log.D("Remote player state received (player_id=" + remotePlayer.PlayerId.Value + "," +
          $"player_remote_version={remotePlayer.PlayerSnapshot.Version.Value}," +
          $"player_game_config_version={remotePlayer.PlayerSnapshot.Value.GameConfigVersion.Value})");
      }
      
      lock (_syncRoot)
      {
        // Only the player comes from the remote; the game config already held locally is kept.
        return SetPlayerStateInternal(remotePlayer.PlayerSnapshot, _player.GameConfig);
      }
    }

    /// <summary>
    /// Callers hold _syncRoot, so the four fields are replaced together.
    /// </summary>
    private PlayerSnapshot SetPlayerStateInternal(
      Versioned<PlayerSnapshot> playerSnapshot, Versioned<GameConfig> gameConfig
    )
    {
      if (Log.IsDebugEnabled())
      {
        Log.D("Set player snapshot (" +
          $"player_id={playerSnapshot.Value.Id.Value}," +
          $"player_version={playerSnapshot.Version}," +
          $"player_game_config_version={gameConfig.Version.Value})");
      }

      // Each rebuild gets a fresh writable registry, and the empty event list means the Player's
      // state comes from the snapshot alone.
      var eventRegistry = new EventsRegistry(@readonly: false);

      var player = new Player(
        playerSnapshot.Value.Id,
        gameConfig,
        eventRegistry,
        playerSnapshot.Value,
        Array.Empty<EventEnvelope>()
      );

      _playerSnapshot = player.CreateSnapshot();
      _playerVersion = playerSnapshot.Version;
      // Kept so that later command events replay into this same Player.
      _playerEventsRegistry = eventRegistry;
      _player = player;

      return _playerSnapshot;
    }

    private PlayerSnapshot ApplyCommandEvents(CommandResult commandResult)
    {
      lock (_syncRoot)
      {
        // Events are replayed between EnableRestoreMode and DisableRestoreMode before a new
        // snapshot is taken and the version advances.
        _playerEventsRegistry.EnableRestoreMode();
        foreach (var @event in commandResult.Events)
        {
          _playerEventsRegistry.Replay(@event);
        }
        _playerEventsRegistry.DisableRestoreMode();

        _playerSnapshot = _player.CreateSnapshot();
        _playerVersion = commandResult.PlayerVersion;

        return _playerSnapshot;
      }
    }
  }

  public interface IAuthorizedConnection
  {
    Task Reconnect();
  }

  public interface IAuthorizedPlayer
  {
    PlayerId GetPlayerId();
  }
  
  public interface IGatewayClientConfigCache
  {
    Task<Maybe<GameConfigDto>> FindGameConfig(Version configVersion);
    Task SaveGameConfig(Versioned<GameConfigDto> config);

    /// <summary>
    /// Records, for a config version and split id, how many chunks SaveChunk is expected to store
    /// by index.
    /// </summary>
    Task SaveChunksMetaInfo(Version version, string splitId, int chunksCount);
    Task SaveChunk(int chunkIndex, byte[] chunkData);
    Task<Maybe<StoredChunks>> FindChunks();
    Task RemoveChunks();
  }

  public interface IHttpClientSerializer
  {
    /// <summary>
    /// Besides the bytes, returns through serializationKind a byte that identifies the format used.
    /// </summary>
    byte[] SerializeCommand<T>(T command, out byte serializationKind) where T : ICommand;
    HttpContent Serialize<T>(T request);
    T Deserialize<T>(byte[] bytes);
  }
}
