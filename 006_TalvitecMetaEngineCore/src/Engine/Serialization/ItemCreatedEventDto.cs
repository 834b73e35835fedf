/*
 * Wire shape of an item-creation event: numeric or string id, the string winning when non-blank,
 * plus an optional blueprint id.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class ItemCreatedEventDto : IItemRefDto
    {
        [Key(0)]
        public int ItemIntId { get; set; }

        [Key(1)]
        public string? ItemStringId { get; set; }

        [Key(2)]
        public string? ItemBlueprintId { get; set; }
    }
}
