/*
 * Event args wrapping an exception; Empty builds a new instance with a null Exception on each
 * access.
 */
using System;

namespace Talvitec.Jas.Client.Core.EventsSystem.Args
{
    public class EventExceptionArgs : IEventArgs
    {
        public EventExceptionArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public static EventExceptionArgs Empty => new (null);
    }
}
