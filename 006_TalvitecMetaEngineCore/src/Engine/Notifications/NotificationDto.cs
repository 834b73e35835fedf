/*
 * MessagePack form of a notification: the message as a custom-object DTO plus a send time, keyed
 * by the integers 0 and 1, which must stay stable.
 */
using MessagePack;
using Talvitec.Meta.Engine.Core.Engine.Serialization;

namespace Talvitec.Meta.Engine.Core.Engine.Notifications
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class NotificationDto {
        [Key(0)]
        public CustomObjectDto Message { get; set; }

        [Key(1)]
        public long SendTime { get; set; }
    }
}
