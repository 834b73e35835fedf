/*
 * Keeps a player's characters indexed by item id. The index is built at construction from the
 * player's items tagged as characters, each matched to its character description in the game
 * config. New characters are created as player items from a description id and added to the index;
 * Remove deletes from both the index and the player's items. The readonly flag is passed to each
 * loaded Character and makes CreateNewCharacter throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Characters {
    public class CharactersCollection : IEnumerable<Character> {
        /// <summary>
        /// Mirrors the player's character items; CreateNewCharacter and Remove change it together
        /// with _player.Items.
        /// </summary>
        readonly Dictionary<ItemId, Character> _characters = new();
        readonly Player _player;
        readonly JasGameConfig _config;
        readonly bool _readonly;
        
        public CharactersCollection(Player player, JasGameConfig config, bool @readonly) {
            _player = player;
            _config = config;
            _readonly = @readonly;
            EnumeratePlayerCharacters();
        }
        
        /// <summary>
        /// Throws if the collection is readonly or the config lacks the description; otherwise it
        /// makes a new player item from that blueprint id and initializes it with Character.Init.
        /// </summary>
        public Character CreateNewCharacter(BlueprintId characterDescriptionId) {
            EnsureNotReadonly();
            if (!_config.Characters.TryGetValue(characterDescriptionId, out var characterDescription)) {
                throw new InvalidOperationException("Character description not found: " + characterDescriptionId.Value);
            }
            
            var description = _player.Items.NewFrom(characterDescriptionId);
            var character = Character.Init(description, characterDescription);
            // Dictionary.Add throws if the new item's id is already indexed.
            _characters.Add(description.Id, character);
            return character;
        }

        public Maybe<Character> FindCharacter(ItemId characterId) {
            return _characters.TryGetValue(characterId, out var character)
                ? Maybe<Character>.Some(character)
                : Maybe<Character>.None;
        }

        public bool TryGetCharacter(ItemId characterId, out Character character) {
            return _characters.TryGetValue(characterId, out character);
        }

        public Character GetCharacter(ItemId characterId) {
            return _characters.TryGetValue(characterId, out var character)
                ? character
                : throw new InvalidOperationException($"Character not found (character_id={characterId})");
        }

        /// <summary>
        /// Evaluated lazily: the filter runs on each enumeration and sees characters added or
        /// removed before iterating.
        /// </summary>
        public IEnumerable<Character> GetCharactersOf(Faction faction) {
            foreach (var character in _characters.Values) {
                if (character.Faction == faction) {
                    yield return character;
                }
            }
        }

        /// <summary>
        /// Dictionary.Remove does nothing for an id it does not hold.
        /// </summary>
        public void Remove(Character character) {
            _characters.Remove(character.Id);
            _player.Items.Remove(character.Id);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public IEnumerator<Character> GetEnumerator() {
            return _characters.Values.GetEnumerator();
        }
        
        /// <summary>
        /// Runs once from the constructor. A character item without a blueprint, or whose blueprint
        /// has no config description, throws and aborts construction.
        /// </summary>
        void EnumeratePlayerCharacters() {
            foreach (var item in _player.Items.FindByTag(Character.Tag)) {
                if (!item.Blueprint.TryGet(out var characterDescription)) {
                    throw new InvalidOperationException($"Character without blueprint: {item.Id}");
                }

                if (!_config.Characters.TryGetValue(characterDescription.Id, out var characterDescriptionOpt)) {
                    throw new InvalidOperationException($"Character description not found: "
                                                        + characterDescription.Id.Value);
                }

                var character = new Character(item, characterDescriptionOpt, _readonly);
                _characters.Add(item.Id, character);
            }
        }
        
        void EnsureNotReadonly() {
            if (_readonly) {
                throw new InvalidOperationException("Can't mutate readonly player");
            }
        }
    }
}
