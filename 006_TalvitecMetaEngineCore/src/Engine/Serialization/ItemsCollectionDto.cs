/*
 * MessagePack wrapper holding a collection's item DTOs as an array.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject]
    public class ItemsCollectionDto
    {
        [Key(0)]
        public ItemDto[] Items { get; set; }
    }
}
