/*
 * Exception for failures around a single IPoolable, with that item as its context.
 * UnityPoolableObject.DisposeAny throws it with a null context, because at that point no poolable
 * has been found. The overloads add format values and an inner exception.
 */
using System;
using Talvitec.Jas.Client.Core.ErrorsHandling;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.Exceptions
{
    public class PoolableException : ContextException<IPoolable>
    {
        public PoolableException(IPoolable context, string message) : base(context, message)
        {
        }

        public PoolableException(IPoolable context, string message, params object[] values) : base(context, message,
            values)
        {
        }

        public PoolableException(IPoolable context, Exception innerException, string message) : base(context,
            innerException, message)
        {
        }

        public PoolableException(IPoolable context, Exception innerException, string message, params object[] values) :
            base(context, innerException,
                message, values)
        {
        }
    }
}
