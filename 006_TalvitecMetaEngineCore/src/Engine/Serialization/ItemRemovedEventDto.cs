/*
 * Wire shape of an item-removal event, naming the item by numeric id or, when non-blank, by string
 * id.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class ItemRemovedEventDto : IItemRefDto
    {
        [Key(0)]
        public int ItemIntId { get; set; }

        [Key(1)]
        public string? ItemStringId { get; set; }
    }
}
