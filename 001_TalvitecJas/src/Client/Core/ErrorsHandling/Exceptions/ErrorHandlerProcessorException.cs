/*
 * Thrown by ErrorHandler when processing fails; its two-argument constructor takes the inner
 * exception first, the reverse of its base.
 */
using System;

namespace Talvitec.Jas.Client.Core.ErrorsHandling.Exceptions
{
    public class ErrorHandlerProcessorException : ErrorHandlerSystemException
    {
        public ErrorHandlerProcessorException(string message) : base(message)
        {
        }

        public ErrorHandlerProcessorException(Exception innerException, string message) : base(message, innerException)
        {
        }
    }
}
