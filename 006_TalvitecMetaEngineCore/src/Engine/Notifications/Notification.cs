/*
 * Wraps a message object of any type so it can be delivered as a notification.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Notifications
{
    public class Notification {
        public readonly object Message;

        public Notification(object message) {
            Message = message;
        }
    }
}
