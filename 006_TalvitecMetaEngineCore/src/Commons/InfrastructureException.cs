/*
 * Declares an exception type with the standard constructors: empty, message, message with inner
 * exception, and the protected one used by binary serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public class InfrastructureException : Exception
    {
        public InfrastructureException()
        {
        }

        protected InfrastructureException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public InfrastructureException(string message) : base(message)
        {
        }

        public InfrastructureException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
