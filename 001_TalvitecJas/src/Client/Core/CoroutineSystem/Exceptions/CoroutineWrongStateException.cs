/*
 * Exception for a rejected coroutine state transition. Both states are concatenated into the
 * message, and an inner exception can optionally be wrapped.
 */
using System;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.Exceptions
{
    public class CoroutineWrongStateException : Exception
    {
        public CoroutineWrongStateException(CoroutineState from, CoroutineState to)
            : base("Can't change coroutine state from "+from+" to "+to)
        {
        }

        public CoroutineWrongStateException(CoroutineState from, CoroutineState to, Exception innerException)
            : base("Can't change coroutine state from "+from+" to "+to, innerException)
        {
        }
    }
}
