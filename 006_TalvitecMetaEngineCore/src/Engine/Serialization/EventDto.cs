/*
 * Holds one event as five optional payload slots; DtoToModelConverter uses the first non-null slot
 * it checks and throws when none is set.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject(keyAsPropertyName:false)]
    public class EventDto
    {
        [Key(0)]
        public BundleValueSetEventDto? BundleValueSet { get; set; }

        [Key(1)]
        public BundleValueRemovedEventDto? BundleValueRemoved { get; set; }

        [Key(2)]
        public ItemCreatedEventDto? ItemCreated { get; set; }

        [Key(3)]
        public CharacterCreatedEventDto? CharacterCreated { get; set; }

        [Key(4)]
        public ItemRemovedEventDto? ItemRemoved { get; set; }
    }
}
