/*
 * Keeps separate data for each player under one PlayerPrefs key, stored as a JSON list of holders
 * tagged with player ids. The constructor reads the list once. Get and Set find or create the
 * current player's holder through GetCurrentPlayerState. Set writes the whole list back after the
 * callback changes the data, while Get only reads it. Later writes to the key from elsewhere are
 * not seen by an existing instance.
 */
namespace Talvitec.Jas.Client.Persistence
{
    using System.Collections.Generic;
    using System.Linq;
    using Client.Meta;
    using Newtonsoft.Json;
    using UnityEngine;

    public class PlayerLocalDataStorage<TData>
        where TData : new()
    {
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly string _storageKey;
        private readonly PlayerLocalDataStoragePlayersHolder<TData> _state;

        public PlayerLocalDataStorage(IPlayerManagerHighLevel playerManager, string storageKey)
        {
            _playerManager = playerManager;
            _storageKey = storageKey;
            _state = ReadState(storageKey);
        }

        public TValue Get<TValue>(System.Func<TData, TValue> get)
        {
            var state = GetCurrentPlayerState();

            // A holder created here stays in memory only; it is written to PlayerPrefs with the
            // next Set.
            return get(state.PlayerData);
        }

        public void Set(System.Action<TData> set)
        {
            var state = GetCurrentPlayerState();

            set(state.PlayerData);

            // The full list for every player is serialized, not just the current one.
            SaveState();
        }

        private PlayerLocalDataStorageHolder<TData> GetCurrentPlayerState()
        {
            var id = GetCurrentPlayerId();
            // Players are matched by the id read at each call, so switching player switches
            // holder.
            var result = _state.Players?.FirstOrDefault(player => player.PlayerId == id);
            if (result is null)
            {
                result = new PlayerLocalDataStorageHolder<TData>
                {
                    PlayerId = id
                };
                result.PlayerData ??= new TData();
                _state.Players ??= new List<PlayerLocalDataStorageHolder<TData>>();
                _state.Players.Add(result);
            }

            return result;
        }

        private string GetCurrentPlayerId() => _playerManager.PlayerState.Id.Value;

        private static PlayerLocalDataStoragePlayersHolder<TData> ReadState(string prefsKey)
        {
            var serializedData = PlayerPrefs.GetString(prefsKey);
            // A missing or blank key yields an empty list.
            if (string.IsNullOrWhiteSpace(serializedData)) return new PlayerLocalDataStoragePlayersHolder<TData>
            {
                Players = new List<PlayerLocalDataStorageHolder<TData>>()
            };

            // Malformed JSON is not caught here, so the exception escapes the constructor.
            var result = JsonConvert.DeserializeObject<PlayerLocalDataStoragePlayersHolder<TData>>(serializedData);
            result.Players ??= new List<PlayerLocalDataStorageHolder<TData>>();
            return result;
        }

        private void SaveState()
        {
            var serializedData = JsonConvert.SerializeObject(_state);
            PlayerPrefs.SetString(_storageKey, serializedData);
        }
    }

    public class PlayerLocalDataStoragePlayersHolder<TData>
    {
        public List<PlayerLocalDataStorageHolder<TData>> Players { get; set; }
    }

    public class PlayerLocalDataStorageHolder<TData>
    {
        // поля под json сериализатор, не переименовывать
#pragma warning disable IDE1006

        public string PlayerId { get; set; }
        public TData PlayerData { get; set; }

#pragma warning restore IDE1006
    }
}
