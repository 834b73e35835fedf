/*
 * Exception with a fixed message saying that an IProcessor may not be used in yielding, with an
 * optional inner exception.
 */
using System;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.Exceptions
{
    public class UsingCoroutineProcessorInYieldingException : Exception
    {
        private const string ErrorMessage =
            "You are not allow use IProcessor in yieldinig. Looks like you don't understand what you doing";

        public UsingCoroutineProcessorInYieldingException() : base(ErrorMessage)
        {
        }

        public UsingCoroutineProcessorInYieldingException(Exception innerException) : base(ErrorMessage, innerException)
        {
        }
    }
}
