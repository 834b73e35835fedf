/*
 * Base of the game event exception types shown here, taking a message and an optional inner
 * exception.
 */
using System;

namespace Talvitec.Jas.Client.Core.EventsSystem.Exceptions
{
    public class GameEventSystemException : Exception
    {
        public GameEventSystemException(string message) : base(message)
        {
        }

        public GameEventSystemException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
