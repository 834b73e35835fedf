/*
 * Keeps a per-device record of players met in the current squad, with the UTC time each was last
 * seen, stored as JSON in PlayerPrefs. The constructor loads the settings asset from Resources and
 * restores the saved record. SaveRecentTeammates stamps every other squad member with the current
 * time, trims the oldest entries down to the configured maximum and writes the whole record back.
 * GetTeammates orders entries by that time, newest first by default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Talvitec.Jas.Client.Meta {
    [CreateAssetMenu(menuName = "Settings/RecentTeammatesSettings", fileName = "RecentTeammatesSettings", order = 0)]
    public sealed class RecentTeammatesSettings : ScriptableObject {
        /// <summary>
        /// The cap LimitTeammates enforces after each save.
        /// </summary>
        [field: SerializeField] public int MaxSavedTeammates { get; private set; }
    }

    /// <summary>
    /// The JSON shape of one entry; the PlayerId is stored as its string value and rebuilt on load.
    /// </summary>
    [Serializable]
    public sealed class RecentTeammateData {
        public string playerId;
        public DateTime lastPlayTime;
        public RecentTeammateData() { }

        public RecentTeammateData(string playerId, DateTime lastPlayTime) {
            this.playerId = playerId;
            this.lastPlayTime = lastPlayTime;
        }
        
        public RecentTeammateData(KeyValuePair<PlayerId, DateTime> kvp) : this(kvp.Key.Value, kvp.Value) { }
    }

    public sealed class RecentTeammatesProvider : IRecentTeammatesProvider {
        private static readonly ILog Log = LogManager.CreateLog<RecentTeammatesProvider>();
        private const string PrefsKey = "RecentTeammates";
        
        private readonly ISquadManager _squadManager;
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly RecentTeammatesSettings _settings;

        /// <summary>
        /// Keyed by PlayerId, so a player met again only has their time refreshed and takes no
        /// extra slot.
        /// </summary>
        private Dictionary<PlayerId, DateTime> _recentTeammates = new();

        public RecentTeammatesProvider(ISquadManager squadManager, IPlayerManagerHighLevel playerManager) {
            _squadManager = squadManager;
            _playerManager = playerManager;
            _settings = Resources.Load<RecentTeammatesSettings>("Settings/RecentTeammatesSettings");
            Load();
        }

        /// <summary>
        /// The default maxCount means no limit; LimitTeammates passes a count and the oldest-first
        /// order to pick which entries to drop.
        /// </summary>
        public IEnumerable<KeyValuePair<PlayerId, DateTime>> GetTeammates(int maxCount = Int32.MaxValue, bool fromNewestToOldest = true) {
            return (fromNewestToOldest
                    ? _recentTeammates.OrderByDescending(kvp => kvp.Value)
                    : _recentTeammates.OrderBy(kvp => kvp.Value))
                .Take(maxCount);
        }

        public void SaveRecentTeammates() {
            if (!_squadManager.TryGetCurrentSquad(out var currentSquad))
                return;
            
            var currentSquadUniqueMembersIds = currentSquad.GetSquadMembers().Select(m => m.PlayerId);
            foreach (var id in currentSquadUniqueMembersIds) {
                // The local player is never recorded as their own teammate.
                if (id == _playerManager.PlayerState.Id)
                    continue;
                _recentTeammates[id] = DateTime.UtcNow;
            }
            
            LimitTeammates();
            Save();
        }
        
        /// <summary>
        /// For example, with a cap of 10 and 13 entries, amountToRemove is 3 and the three entries
        /// with the oldest times are removed.
        /// </summary>
        private void LimitTeammates() {
            if (_recentTeammates.Count <= _settings.MaxSavedTeammates)
                return;

            var amountToRemove = _recentTeammates.Count - _settings.MaxSavedTeammates;
            // OrderBy buffers all entries before yielding the first one, so removing from the
            // dictionary inside this loop does not disturb the enumeration.
            foreach (var (key, _) in GetTeammates(amountToRemove, fromNewestToOldest: false))
                _recentTeammates.Remove(key);
        }

        /// <summary>
        /// A missing or empty key leaves the record empty. Malformed JSON, or a duplicate id that
        /// makes Add throw, discards everything read so far and starts with an empty dictionary.
        /// </summary>
        private void Load() {
            var json = PlayerPrefs.GetString(PrefsKey, string.Empty);
            if (string.IsNullOrEmpty(json))
                return;
            
            try {
                _recentTeammates.Clear();
                var serializedEntries = JsonConvert.DeserializeObject<RecentTeammateData[]>(json);
                foreach (var entry in serializedEntries)
                    _recentTeammates.Add(new PlayerId(entry.playerId), entry.lastPlayTime);
            }
            catch (Exception e) {
                _recentTeammates = new();
                Log.Error(e, "Error during recent teammates deserialization");
            }
        }

        /// <summary>
        /// Rewrites the whole record under the same key each time; trimming happens before this, in
        /// LimitTeammates.
        /// </summary>
        private void Save() {
            var json = JsonConvert.SerializeObject(_recentTeammates.Select(kvp => new RecentTeammateData(kvp)).ToArray());
            PlayerPrefs.SetString(PrefsKey, json);
        }
    }
}
