/*
 * The request carries a player id and a NotificationDto; the response has no fields.
 */
using Talvitec.Meta.Engine.Core.Engine.Notifications;
using MessagePack;
namespace Talvitec.Meta.Engine.Api.Protocol.Player
{
    public class NotificationRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            /// <summary>
            /// Keys start at 1, so position 0 of the MessagePack array is left as nil.
            /// </summary>
            [Key(1)]
            public string PlayerId { get; set; }
            [Key(2)]
            public NotificationDto Notification { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
        }
    }
}
