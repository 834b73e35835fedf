/*
 * Keeps a player's characters by id and creates new ones through the event pipeline rather than by
 * inserting them directly. Creation passes a CharacterCreatedEvent to the bound EventsContext, and
 * Apply is where the character is built and added; NewInternal then reads it back from the
 * dictionary. Automatic ids come from an IntSequence stored in the internals bundle, so the
 * counter lives in that data rather than in this object. The constructor restores every character
 * from a snapshot, and CreateSnapshot goes the other way.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class CharactersCollection : IEventSource
    {
        /// <summary>
        /// Key inside the internals bundle where the counter of generated character ids is kept.
        /// </summary>
        private static readonly BundleKey CharacterIdSeqKey = (BundleKey) "__char_id_seq";

        private static readonly EventPathPart CharactersPath = EventPathPart.ValueOf("characters");

        private readonly IntSequence _characterIdSeq;

        private readonly Dictionary<CharacterId, Character> _characters;

        private readonly GameConfig _gameConfig;

        private EventsContext _context;

        public CharactersCollection(EventsContext context, GameConfig gameConfig, Bundle internals,
            CharactersCollectionSnapshot charactersSnapshot)
        {
            // Registers this collection under the "characters" path of the context;
            // IEventSource.Bind below is the member that assigns _context.
            context.Bind(CharactersPath, this);
            var characters = new Dictionary<CharacterId, Character>();
            foreach (var characterSnapshot in charactersSnapshot)
            {
                var restoredCharacter = Character.Restore(gameConfig, _context, characterSnapshot);
                characters.Add(restoredCharacter.Id, restoredCharacter);
            }

            // The sequence reads and writes the internals bundle on every call, so generated ids
            // continue from the stored value after a restore.
            _characterIdSeq = new IntSequence(internals, CharacterIdSeqKey);
            _characters = characters;
            _gameConfig = gameConfig;
        }

        public int Count => _characters.Count;

        void IEventSource.Bind(EventsContext context)
        {
            _context = context;
        }

        void IEventSource.Unbind()
        {
            _context = null;
        }

        void IEventSource.Apply(IEvent @event)
        {
            // Only CharacterCreatedEvent is accepted; any other event type throws
            // MetaEngineException.
            if (@event is CharacterCreatedEvent evt)
            {
                // Uses the event's own id and time, so replaying the same event rebuilds a
                // character with the same id and creation time.
                var character = Character.New(_gameConfig, evt.Id, evt.CreatedAt, _context);
                _characters.Add(evt.Id, character);
            }
            else
            {
                throw new MetaEngineException($"Unexpected event (type={@event.GetType()})");
            }
        }

        /// <summary>
        /// Ids from the sequence start at 1 and grow by one per call, so the first three calls give
        /// ids 1, 2 and 3.
        /// </summary>
        public Character New(string name)
        {
            Ensure.NotBlank(name, nameof(name));
            var nextId = _characterIdSeq.Next();
            return NewInternal(CharacterId.ValueOf(nextId), name);
        }

        /// <summary>
        /// Lets the caller choose the id; NewInternal rejects a duplicate before any event is
        /// passed.
        /// </summary>
        public Character New(string id, string name)
        {
            Ensure.NotBlank(id, nameof(id));
            Ensure.NotBlank(name, nameof(name));
            return NewInternal(CharacterId.ValueOf(id), name);
        }

        public Maybe<Character> FindBy(CharacterId id)
        {
            Ensure.NotNull(id, nameof(id));
            return _characters.FindBy(id);
        }

        public CharactersCollectionSnapshot CreateSnapshot()
        {
            return new CharactersCollectionSnapshot(_characters.Values.Select(a => a.CreateSnapshot()));
        }

        private Character NewInternal(CharacterId id, string name)
        {
            // Uniqueness is checked before the event, so no creation event is emitted for an id
            // that already exists.
            if (_characters.ContainsKey(id))
                throw new MetaEngineException("Specified character id is not unique (" +
                                              $"character_id={id})");
            _context.Pass(new CharacterCreatedEvent(id, Clock.Now));
            // The character is present here only because Apply handled the event passed on the
            // line above; this lookup depends on that order.
            var character = _characters[id];
            // The name is set after creation, as a separate change on the new character.
            character.Name = name;
            return character;
        }
    }
}
