/*
 * Base exception for failures inside the error-handling system, taking a message and an optional
 * inner exception.
 */
using System;

namespace Talvitec.Jas.Client.Core.ErrorsHandling.Exceptions
{
    public class ErrorHandlerSystemException : Exception
    {
        public ErrorHandlerSystemException(string message) : base(message)
        {
        }

        public ErrorHandlerSystemException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
