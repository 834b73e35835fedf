/*
 * Exception for PoolManager failures that carries the manager instance as its context. Its
 * constructors mirror PoolException: a plain message, a message with values for placeholders like
 * {0}, and the same two forms with an inner exception. Each one forwards its arguments unchanged
 * to ContextException.
 */
using System;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem.System;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.Exceptions
{
    public class PoolManagerException : ContextException<PoolManager>
    {
        public PoolManagerException(PoolManager context, string message) : base(context, message)
        {
        }

        public PoolManagerException(PoolManager context, string message, params object[] values) : base(context,
            message, values)
        {
        }

        public PoolManagerException(PoolManager context, Exception innerException, string message) : base(context,
            innerException, message)
        {
        }

        public PoolManagerException(PoolManager context, Exception innerException, string message,
            params object[] values) : base(context, innerException, message, values)
        {
        }
    }
}
