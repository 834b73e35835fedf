/*
 * Serialized character: its id, where a non-blank string id wins over the numeric one on decoding,
 * plus its own data bundle, creation time and the items it holds.
 */
using MessagePack;
using System;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class CharacterDto : ICharacterRefDto
    {
        [Key(0)]
        public int CharacterIntId { get; set; }

        [Key(1)]
        public string? CharacterStringId { get; set; }

        [Key(2)]
        public BundleDto? Data { get; set; }

        [Key(3)]
        public DateTime CreatedAt { get; set; }

        [Key(4)]
        public ItemsCollectionDto? Items { get; set; }
    }
}
