/*
 * MessagePack form of an item; its id sits in either ItemIntId or ItemStringId, and ItemData is
 * null when the item's bundle is empty.
 */
using System;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject]
    public class ItemDto : IItemRefDto
    {
        [Key(2)]
        public BundleDto ItemData { get; set; }
        [Key(3)]
        public DateTime CreatedAt { get; set; }
        [Key(4)]
        public string BlueprintId { get; set; }
        [Key(0)]
        public int ItemIntId { get; set; }
        [Key(1)]
        public string ItemStringId { get; set; }
    }
}
