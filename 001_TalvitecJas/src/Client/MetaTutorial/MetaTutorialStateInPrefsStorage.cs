/*
 * Persists meta-tutorial progress per player as one JSON blob under a single PlayerPrefs key. For
 * each player id it holds a completed flag, the completed steps and the unlocked features. The
 * whole state is read once in the constructor and rewritten in full on every change. Reads fall
 * back to separate per-key PlayerPrefs flags, and when one is set, they copy it into the current
 * player's entry and save. The current player comes from the player manager on each call, so
 * entries follow whichever player is active.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial
{
    public class MetaTutorialStateInPrefsStorage : IMetaTutorialStateStorage
    {
        private const string MetaTutorialPrefix = "MetaTutorial.";
        private const string CompletedKey = "MetaTutorial.Completed";
        private const string UnlockedFeaturesPrefix = "LockedContent.";
        private const string MetaTutorialStateKey = "MetaTutorialState";
        
        private readonly IPlayerManagerHighLevel _playerManager;
        /// <summary>
        /// Holds every player's entry, and Players is never null after construction.
        /// </summary>
        private readonly MetaTutorialStateDto _state;

        public MetaTutorialStateInPrefsStorage(IPlayerManagerHighLevel playerManager)
        {
            _playerManager = playerManager;
            _state = ReadState();
        }

        /// <summary>
        /// Example: with "MetaTutorial.Completed" set in PlayerPrefs and no JSON flag, the first
        /// call marks the current player completed, saves and returns true. Later calls answer from
        /// the JSON. The PlayerPrefs flag is per device, so it marks whichever player is current.
        /// </summary>
        public bool IsTutorialMarkedAsCompleted()
        {
            var player = GetCurrentPlayerState();
            
            if (player.Completed)
            {
                return true;
            }
            
            bool completed = PrefsUtils.GetBool(CompletedKey);
            if (completed)
            {
                player.Completed = true;
                SaveState();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Skips the write when either source already says completed.
        /// </summary>
        public void MarkTutorialAsCompleted()
        {
            if (IsTutorialMarkedAsCompleted())
            {
                return;
            }
            GetCurrentPlayerState().Completed = true;
            SaveState();
        }

        public IReadOnlyCollection<string> GetCompletedSteps()
        {
            var player = GetCurrentPlayerState();
            // Returns the live set held in the state, so callers see later additions.
            return player.CompletedSteps;
        }

        public bool IsTutorialStepMarkedCompleted(string stepName)
        {
            return IsSet(MetaTutorialPrefix, stepName, player => player.CompletedSteps);
        }

        public void MarkTutorialStepAsCompleted(string stepName)
        {
            MarkAsSet(stepName, player => player.CompletedSteps);
        }

        public bool IsFeatureUnlocked(string feature)
        {
            return IsSet(UnlockedFeaturesPrefix, feature, player => player.UnlockedFeatures);
        }

        public void MarkFeatureAsUnlocked(string feature)
        {
            MarkAsSet(feature, player => player.UnlockedFeatures);
        }

        /// <summary>
        /// Checks the JSON set first, then the PlayerPrefs flag prefix+key. For example, prefix
        /// "MetaTutorial." and key "s1_equip_weapon" read "MetaTutorial.s1_equip_weapon". A hit on
        /// the flag copies the key into the set and saves.
        /// </summary>
        public bool IsSet(string prefix, string key, System.Func<MetaTutorialPlayerStateDto, HashSet<string>> things)
        {
            var sate = GetCurrentPlayerState();
            var set = things(sate);

            if (set.Contains(key))
            {
                return true;
            }
            
            bool completed = PrefsUtils.GetBool(prefix + key);
            if (completed)
            {
                set.Add(key);
                SaveState();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes only to the JSON state, not to the per-key flags. It saves even when the key was
        /// already in the set.
        /// </summary>
        public void MarkAsSet(string key, System.Func<MetaTutorialPlayerStateDto, HashSet<string>> things)
        {
            var state = GetCurrentPlayerState();
            var set = things(state);
            set.Add(key);
            SaveState();
        }

        /// <summary>
        /// Finds the entry by comparing the id's Value string. When the entry is missing, it
        /// creates and appends one, which is persisted only on the next SaveState. It also fills
        /// null sets, so callers always get non-null collections.
        /// </summary>
        private MetaTutorialPlayerStateDto GetCurrentPlayerState()
        {
            var playerId = GetCurrentPlayerId();
            var currentPlayer = _state.Players
                ?.FirstOrDefault(player => player.PlayerId == playerId.Value);

            if (currentPlayer == null)
            {
                currentPlayer = new MetaTutorialPlayerStateDto
                {
                    PlayerId = playerId.Value
                };
                _state.Players ??= new List<MetaTutorialPlayerStateDto>();
                _state.Players.Add(currentPlayer);
            }

            currentPlayer.CompletedSteps ??= new HashSet<string>();
            currentPlayer.UnlockedFeatures ??= new HashSet<string>();
            return currentPlayer;
        }

        private Talvitec.Meta.Engine.Core.Engine.Model.PlayerId GetCurrentPlayerId()
        {
            return _playerManager.PlayerState.Id;
        }

        /// <summary>
        /// A missing or blank JSON string gives an empty state. Players is defaulted after
        /// deserializing too, because the JSON may omit it.
        /// </summary>
        private static MetaTutorialStateDto ReadState()
        {
            var jsonState = PlayerPrefs.GetString(MetaTutorialStateKey, null);
            if (string.IsNullOrWhiteSpace(jsonState))
            {
                var defaultState = new MetaTutorialStateDto();
                defaultState.Players ??= new List<MetaTutorialPlayerStateDto>();
                return defaultState;
            }

            var state = JsonConvert.DeserializeObject<MetaTutorialStateDto>(jsonState);
            state.Players ??= new List<MetaTutorialPlayerStateDto>();
            return state;
        }

        /// <summary>
        /// Serializes all players' entries on every change.
        /// </summary>
        private void SaveState()
        {
            var jsonState = JsonConvert.SerializeObject(_state);
            PlayerPrefs.SetString(MetaTutorialStateKey, jsonState);
        }
    }

    /// <summary>
    /// Root of the stored JSON document.
    /// </summary>
    public class MetaTutorialStateDto
    {
        public List<MetaTutorialPlayerStateDto> Players { get; set; }
    }

    /// <summary>
    /// One entry per player id. Its sets can be null after deserializing, until
    /// GetCurrentPlayerState fills them.
    /// </summary>
    public class MetaTutorialPlayerStateDto
    {
        public string PlayerId { get; set; }
        public bool Completed { get; set; }
        public HashSet<string> CompletedSteps { get; set; }
        public HashSet<string> UnlockedFeatures { get; set; }
    }
}
