/*
 * Exception for pool failures that records the failing IPool as its context. The four constructors
 * pass through a message, an optional inner exception and optional values for placeholders such as
 * {0}, which is how the pool classes use them.
 */
using System;
using Talvitec.Jas.Client.Core.ErrorsHandling;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.Exceptions
{
    public class PoolException : ContextException<IPool>
    {
        public PoolException(IPool context, string message) : base(context, message)
        {
        }

        public PoolException(IPool context, string message, params object[] values) : base(context, message, values)
        {
        }

        public PoolException(IPool context, Exception innerException, string message) : base(context, innerException,
            message)
        {
        }

        public PoolException(IPool context, Exception innerException, string message, params object[] values) : base(
            context,
            innerException, message, values)
        {
        }
    }
}
