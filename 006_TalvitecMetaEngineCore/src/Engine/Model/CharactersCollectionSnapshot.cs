/*
 * Wraps an id-keyed read-only dictionary of character snapshots, which can be enumerated in the
 * dictionary's value order and searched by id. Empty is one shared instance with no characters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class CharactersCollectionSnapshot : IEnumerable<CharacterSnapshot>
    {
        public static readonly CharactersCollectionSnapshot Empty =
            new CharactersCollectionSnapshot(Enumerable.Empty<CharacterSnapshot>());

        private readonly IReadOnlyDictionary<CharacterId, CharacterSnapshot> _characters;

        public CharactersCollectionSnapshot(IEnumerable<CharacterSnapshot> characters)
        {
            // ToDictionary throws ArgumentException when two snapshots share an Id, so duplicates
            // are refused at construction.
            _characters = Ensure.NotNull(characters, nameof(characters)).ToDictionary(a => a.Id);
        }

        public CharactersCollectionSnapshot(IReadOnlyDictionary<CharacterId, CharacterSnapshot> characters)
        {
            // Stores the given dictionary reference itself, so this snapshot shows whatever that
            // dictionary holds.
            _characters = Ensure.NotNull(characters, nameof(characters));
        }

        public int Count => _characters.Count;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<CharacterSnapshot> GetEnumerator()
        {
            return _characters.Values.GetEnumerator();
        }

        /// <summary>
        /// Looks the id up through the FindBy helper on the dictionary and returns a Maybe rather
        /// than throwing.
        /// </summary>
        public Maybe<CharacterSnapshot> FindBy(CharacterId id)
        {
            Ensure.NotNull(id, nameof(id));
            return _characters.FindBy(id);
        }

        public override string ToString()
        {
            return $"CharactersCollectionSnapshot(characters_count={_characters.Count})";
        }
    }
}
