/*
 * MessagePack DTO pairing an event's path string with its event DTO.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject]
    public class EventEnvelopeDto
    {
        [Key(0)]
        public string Path { get; set; }

        [Key(1)]
        public EventDto Event { get; set; }
    }
}
