/*
 * Game event exception subtype with only message and inner-exception constructors, caught by any
 * handler for GameEventSystemException.
 */
using System;

namespace Talvitec.Jas.Client.Core.EventsSystem.Exceptions
{
    public class GameEventTypeMismatchException : GameEventSystemException
    {
        public GameEventTypeMismatchException(string message) : base(message)
        {
        }

        public GameEventTypeMismatchException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
