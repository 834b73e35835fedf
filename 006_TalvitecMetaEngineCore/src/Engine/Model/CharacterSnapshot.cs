/*
 * Holds a read-only picture of one character: its id, creation time, item collection snapshot and
 * data bundle snapshot. The name is read from that data under Character.NameKey, and Data stays
 * internal, so outside code reads values only through the indexer.
 */
using System;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class CharacterSnapshot
    {
        public readonly DateTime CreatedAt;
        internal readonly BundleSnapshot Data;
        public readonly CharacterId Id;
        public readonly ItemsCollectionSnapshot Items;

        public CharacterSnapshot(CharacterId id, DateTime createdAt, BundleSnapshot data,
            ItemsCollectionSnapshot items)
        {
            Id = id;
            CreatedAt = createdAt;
            Data = data;
            Items = items;
        }

        public string Name => Data[Character.NameKey].AsString();

        public BundleValue this[BundleKey key] => Data[key];
    }
}
