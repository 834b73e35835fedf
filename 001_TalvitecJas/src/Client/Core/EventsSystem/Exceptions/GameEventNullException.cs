/*
 * Subtype of GameEventSystemException that adds no members beyond message and inner-exception
 * constructors.
 */
using System;

namespace Talvitec.Jas.Client.Core.EventsSystem.Exceptions
{
    public class GameEventNullException : GameEventSystemException
    {
        public GameEventNullException(string message) : base(message)
        {
        }

        public GameEventNullException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
