/*
 * Subtype of GameEventSystemException with message and optional inner-exception constructors;
 * catching the base type also catches it.
 */
using System;

namespace Talvitec.Jas.Client.Core.EventsSystem.Exceptions
{
    public class GameEventHandlerException : GameEventSystemException
    {
        public GameEventHandlerException(string message) : base(message)
        {
        }

        public GameEventHandlerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
