/*
 * A game character: an id, a creation time, an item collection, and a mutable bundle of free-form
 * data that also holds the name. New and Restore both build the items over that same bundle and
 * bind its events under a path part derived from the id. CreateSnapshot captures the data and the
 * items for storage or for a later Restore.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class Character : IBundleValueProvider
    {
        /// <summary>
        /// The name shares the data bundle with caller keys, so writing this key through the
        /// indexer also changes Name.
        /// </summary>
        internal static readonly BundleKey NameKey = (BundleKey)"__name";

        private readonly Bundle _data;
        public readonly DateTime CreatedAt;
        public readonly CharacterId Id;
        public readonly ItemsCollection Items;

        private Character(
            CharacterId id,
            DateTime createdAt,
            Bundle data,
            ItemsCollection items
        )
        {
            Id = id;
            CreatedAt = createdAt;
            Items = items;
            _data = data;
        }

        public string Name
        {
            // A character with no name set reads as the empty string.
            get => _data.TryGet(NameKey, out var value) ? value.AsString() : string.Empty;
            // The value passes through Ensure.NotBlank before it is stored.
            set => _data[NameKey] = Ensure.NotBlank(value, nameof(Name));
        }

        public BundleValue this[BundleKey key]
        {
            get => _data[key];
            set => _data[key] = value;
        }

        public bool TryGet(BundleKey key, out BundleValue value) =>
            _data.TryGet(key, out value);

        internal static Character New(GameConfig gameConfig, CharacterId id, DateTime now, EventsContext parent)
        {
            var data = new Bundle();
            // The item collection writes into the character's own data bundle and starts from an
            // empty item snapshot.
            var items = new ItemsCollection(parent.Bind(GetEventPathPart(id), data), gameConfig, data,
                ItemsCollectionSnapshot.Empty);
            return new Character(id, now, data, items);
        }

        internal static Character Restore(GameConfig gameConfig, EventsContext parent, CharacterSnapshot snapshot)
        {
            var id = snapshot.Id;
            var createdAt = snapshot.CreatedAt;
            // A new live Bundle is built from the saved data, and the items restore from the saved
            // item snapshot.
            var data = new Bundle(snapshot.Data);
            var items = new ItemsCollection(parent.Bind(GetEventPathPart(id), data), gameConfig, data, snapshot.Items);
            return new Character(id, createdAt, data, items);
        }

        public CharacterSnapshot CreateSnapshot()
        {
            var data = _data.CreateSnapshot();
            var items = Items.CreateSnapshot();

            return new CharacterSnapshot(Id, CreatedAt, data, items);
        }

        private static EventPathPart GetEventPathPart(CharacterId id)
        {
            // Index-key ids use their index key as the path part. Other ids use their ToString
            // text, which is the character_id(...) form.
            return id.IsIndexKey
                ? EventPathPart.ValueOf(id.IndexKey)
                : EventPathPart.ValueOf(id.ToString());
        }
    }
}
